// J13, J14, J15 and J23 against the stand-in servers (stubs/Servers), which the tests start on a
// free loopback port (SMTP on 25, where MailSender's SmtpClient connects), and the NetData
// envelope's status branches.
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using Albevo;
using Albevo.Net;
using Dalrero.RollingPharaoh;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The built stand-in servers as a child process, and PHARAOH_WWW_HOSTS pointing at them.</summary>
    public sealed class StandInServers : IDisposable
    {
        /// <summary>
        /// A new directory name for each fixture, passed to the servers as the place for mail and
        /// for the SMTP certificate.
        /// </summary>
        public readonly string MailDir = Path.Combine(Path.GetTempPath(), "pharaoh-mail-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Host=address pairs for PHARAOH_WWW_HOSTS, with both names pointing at the same port.
        /// </summary>
        public readonly string Hosts;
        public readonly string Url;
        readonly Process process;
        /// <summary>
        /// The current user's root store: the SMTP certificate is added to it for the run and
        /// removed in Dispose.
        /// </summary>
        readonly X509Store trusted = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
        readonly X509Certificate2 smtpCertificate;

        public StandInServers()
        {
            // The servers' build output sits where the tests' does: <project>/bin/<config>/<tfm>/.
            string testsDir = AppContext.BaseDirectory;
            // Walks up from the test binaries until it reaches the directory holding Tests.csproj.
            while (!File.Exists(Path.Combine(testsDir, "Tests.csproj")))
            {
                testsDir = Path.GetDirectoryName(testsDir);
            }
            // The same relative output path, such as bin/Debug/<tfm>, is then looked up under
            // stubs/Servers next to the tests' project.
            string output = Path.GetRelativePath(testsDir, AppContext.BaseDirectory);
            string dll = Path.Combine(testsDir, "..", "stubs", "Servers", output, "Servers.dll");
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            info.ArgumentList.Add(dll);
            // The arguments are the HTTP port (0 for a free one), the SMTP port 25 and the mail
            // directory.
            info.ArgumentList.Add("0");
            info.ArgumentList.Add("25");
            info.ArgumentList.Add(MailDir);
            process = Process.Start(info);
            string line = process.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("http "))
            {
                throw new InvalidOperationException("the stand-in servers did not start (is port 25 taken?): " + line);
            }
            string port = line.Substring(line.LastIndexOf(':') + 1);
            // Two more start-up lines are read, then the rest is drained in the background so that
            // a full output pipe cannot block the child.
            process.StandardOutput.ReadLine();
            process.StandardOutput.ReadLine();
            process.StandardOutput.ReadToEndAsync();
            // MailSender checks the SMTP sink's certificate: trusted for this run only.
            smtpCertificate = X509CertificateLoader.LoadCertificateFromFile(Path.Combine(MailDir, "smtp.crt"));
            trusted.Open(OpenFlags.ReadWrite);
            trusted.Add(smtpCertificate);
            Url = "http://127.0.0.1:" + port + "/";
            Hosts = "game.example=127.0.0.1:" + port + ",records.example=127.0.0.1:" + port;
            Environment.SetEnvironmentVariable("PHARAOH_WWW_HOSTS", Hosts);
        }

        public string Post(string route, string form)
        {
            // Sends a form-encoded POST to a route of the HTTP server and blocks until the
            // response body arrives.
            using var client = new System.Net.Http.HttpClient();
            var content = new StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
            return client.PostAsync(Url + route, content).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The records server's records, their JSON unescaped for reading.</summary>
        public string Records()
        {
            using var client = new System.Net.Http.HttpClient();
            // Reads the records from the mail/add route and turns escaped quotes back into plain
            // ones, so asserts can match the inner JSON text.
            return client.GetStringAsync(Url + "mail/add").Result.Replace("\\\"", "\"");
        }

        public void Dispose()
        {
            // Undoes the constructor step by step: the variable, the trusted certificate, then the
            // process, which must have exited before its mail directory is deleted.
            Environment.SetEnvironmentVariable("PHARAOH_WWW_HOSTS", null);
            trusted.Remove(smtpCertificate);
            trusted.Dispose();
            process.Kill();
            process.WaitForExit();
            Directory.Delete(MailDir, true);
        }
    }

    /// <summary>
    /// xUnit builds one StandInServers for all tests of the class and a new ServerTests instance
    /// for each test.
    /// </summary>
    public class ServerTests : EngineTest, IClassFixture<StandInServers>
    {
        internal const string RecordKey = "BreakMinStepNB_Record";
        readonly StandInServers servers;

        public ServerTests(StandInServers servers)
        {
            this.servers = servers;
            // The variable is set again for each test because some tests clear it to go offline,
            // while the fixture sets it only once.
            Environment.SetEnvironmentVariable("PHARAOH_WWW_HOSTS", servers.Hosts);
        }

        [Fact]
        public void J15_FirstLaunchGoesToLevelOneOrAfterAReinstallWithServerDataToSelect()
        {
            Load("First");
            Wait(1f);
            Assert.Equal("Game", ActiveScene());
            // A first launch goes straight to level 1, shown as I-1.
            Assert.Equal("I-1", TextOf("Level"));

            // A reinstall: the prefs are gone, the server holds this device's records.
            servers.Post("mail/add", "content=x&deviceId=" + SystemInfo.deviceUniqueIdentifier);
            // The host is reset, the saved prefs file deleted and the scenes registered again, so
            // First runs as it would on a new install.
            EngineHost.Reset();
            File.Delete(Path.Combine(DataPath, "PlayerPrefs.json"));
            Host.Scenes.RegisterAll();
            Load("First");
            Wait(1f);
            Assert.Equal("Select", ActiveScene());
        }

        [Fact]
        public void LaterLaunchGoesToSelectWhileTodaysCardBoxIsUnopenedElseToGame()
        {
            // KeyName at 0 marks a launch that is not the first. The card box has not been opened
            // today, so Select comes up.
            PlayerPrefs.SetInt(FirstPage.KeyName, 0);
            Load("First");
            Wait(1f);
            Assert.Equal("Select", ActiveScene());

            // Recording today as the last open day sends the next launch to Game instead.
            PlayerPrefs.SetInt("SignInMenu_LastOpenDay", TimeShower.GetDay());
            Load("First");
            Wait(1f);
            Assert.Equal("Game", ActiveScene());
        }

        [Fact]
        public void J13_LeaderboardListsTheRowsAndMarksThePlayer()
        {
            // Alice and Zed bracket the player's 3 stars, so the player ranks second.
            servers.Post("progress/top", "deviceId=a&username=Alice&totalStars=10&totalSteps=40");
            servers.Post("progress/top", "deviceId=z&username=Zed&totalStars=1&totalSteps=2");
            UserData.SetPassData(1, 3, 4, 5000);
            Load("Select");
            Do("click Leaderboard");
            Wait(0.5f);

            var rows = new List<string>();
            foreach (Transform row in EngineHost.Find("RankGrid").transform)
            {
                rows.Add(Texts(row));
            }
            // Every cell of the player's row is wrapped in white colour markup, including the
            // name, which shows as 127.0.0.1.
            string mark = "<color=#ffffffff>{0}</color>";
            Assert.Equal(new[] { "1 Alice 10 40", string.Format("{0} {1} {2} {3}", string.Format(mark, 2),
                string.Format(mark, "127.0.0.1"), string.Format(mark, 3), string.Format(mark, 4)), "3 Zed 1 2" }, rows);
            // The separate player item repeats rank 2.
            Assert.StartsWith("2 ", Texts(EngineHost.Find("UserRankItem").transform));
        }

        [Fact]
        public void J14_RecordsAreUploadedAndAFailedUploadKeepsTheQueue()
        {
            Play(1);
            // Winning level 1 sends the record at once. The queue key is then gone, and the server
            // holds the level, steps and roll letters together with the device id.
            Do("swipe up", "swipe right", "swipe right", "swipe down");
            Assert.Contains("新记录已寄出!", Log);
            Assert.False(PlayerPrefs.HasKey(RecordKey));
            Assert.Contains("[{\"level\":1,\"step\":4,\"rollSteps\":\"URRD\"}]\",\"email", servers.Records());
            Assert.Contains("\"deviceId\":\"" + SystemInfo.deviceUniqueIdentifier, servers.Records());

            // Offline: the death's play process stays queued until a later upload succeeds.
            Environment.SetEnvironmentVariable("PHARAOH_WWW_HOSTS", null);
            // With no hosts the upload fails. Rolling down from the start dies after one step, and
            // that attempt, rollSteps D, stays in the queue.
            Do("click Restart", "wait 2", "swipe down");
            Assert.Contains("新记录寄送失败!", Log);
            Assert.Contains("\"step\":1,\"rollSteps\":\"D\"", PlayerPrefs.GetString(RecordKey));
            // A best won while the death's record waits is queued beside it.
            Do("wait 2", "click Refuse", "wait 2", "swipe up", "swipe right", "swipe right", "swipe down");
            Assert.Contains("\"step\":4,\"rollSteps\":\"URRD\"", PlayerPrefs.GetString(RecordKey));

            // With the hosts back, loading Game uploads the queue in order, the death first and
            // the best after it, and deletes the key.
            Environment.SetEnvironmentVariable("PHARAOH_WWW_HOSTS", servers.Hosts);
            Load("Game");
            Assert.False(PlayerPrefs.HasKey(RecordKey));
            Assert.Contains("\"step\":1,\"rollSteps\":\"D\"},{\"level\":1,\"step\":4,\"rollSteps\":\"URRD\"}]", servers.Records());
        }

        [Fact]
        public void J23_MailWithAttachmentReachesTheSinkAndABadHostFails()
        {
            string affix = Path.Combine(DataPath, "level.txt");
            // The attachment is a file written under DataPath, and its base64 body must appear in
            // the mail.
            Directory.CreateDirectory(DataPath);
            File.WriteAllText(affix, "URRD");

            Assert.True(MailSender.SendMail("127.0.0.1", affix, "game@example.com", "pwd", "dev@example.com", "Play log", "<b>level 1</b>"));
            // Single requires exactly one .eml file in the mail directory.
            string mail = File.ReadAllText(Directory.GetFiles(servers.MailDir, "*.eml").Single());
            Assert.Contains("Subject: Play log", mail);
            Assert.Contains("name=level.txt", mail);
            Assert.Contains(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("URRD")), mail);

            Assert.False(MailSender.SendMail("127.0.0.2", affix, "game@example.com", "pwd", "dev@example.com", "Play log", "x"));
        }

        [Theory]
        [InlineData("progress/top", "", "参数不完整")]
        [InlineData("no/such/route", "a=1", "请求不合法")]
        [InlineData("progress/top", "totalStars=many&totalSteps=1", "系统出错，请稍后再试")]
        [InlineData(null, "a=1", "www.error = network unavailable")]
        public void EnvelopeOtherThanSuccessGivesNoFeedback(string route, string form, string logged)
        {
            // With a null route the hosts are cleared, so the request fails at the network.
            if (route == null)
            {
                Environment.SetEnvironmentVariable("PHARAOH_WWW_HOSTS", null);
            }
            var go = new GameObject("Probe");
            // The object stays inactive while Probe is added, so route and form are set before
            // Unity calls its Awake, OnEnable and Start on activation.
            go.SetActive(false);
            Probe probe = go.AddComponent<Probe>();
            probe.route = route;
            probe.form = form;
            go.SetActive(true);
            Wait(0.1f);

            // Each non-success status is logged with its message, and OnFeedback is never called.
            Assert.Contains(logged, Log);
            Assert.False(probe.answered);
        }

        /// <summary>A request of the test's choosing through NetBehaviour.</summary>
        class Probe : NetBehaviour
        {
            public string route;
            public string form;
            public bool answered;

            protected override string minUrl { get { return route; } }

            public override Type DataType { get { return typeof(ProgressTopInfo); } }

            protected override WWWForm GetWWWForm()
            {
                var fields = new WWWForm();
                // Empty pairs are skipped, so an empty form adds no fields. Each pair must contain
                // '=', and a value is cut at any second '=', since only the first two parts are
                // used.
                foreach (string pair in form.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    fields.AddField(pair.Split('=')[0], pair.Split('=')[1]);
                }
                return fields;
            }

            protected override void OnFeedback(object dataObj)
            {
                answered = true;
            }
        }

        static string ActiveScene()
        {
            // Maps the active build index to its registered scene name.
            return Host.Scenes.Names[SceneManager.GetActiveScene().buildIndex];
        }

        static string Texts(Transform row)
        {
            // Joins the Text of each child in order with single spaces, so every child must carry
            // a Text.
            var texts = new List<string>();
            foreach (Transform child in row)
            {
                texts.Add(child.GetComponent<Text>().text);
            }
            return string.Join(" ", texts);
        }
    }
}
