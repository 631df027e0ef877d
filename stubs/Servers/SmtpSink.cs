// Stand-in for the mail server MailSender's SmtpClient talks to: accepts every mail and writes it as a .eml file.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Servers
{
    /// <summary>
    /// Each connection is served on its own task, and every DATA body is written to the mail folder
    /// next to the certificate made at start. The files are numbered from one again on each run.
    /// Unlike a real server, it checks no sender, recipient or credential.
    /// </summary>
    public class SmtpSink
    {
        readonly TcpListener listener;
        readonly string mailDir;
        readonly X509Certificate2 certificate;
        int mailCount;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public SmtpSink(int port, string mailDir)
        {
            this.mailDir = mailDir;
            Directory.CreateDirectory(mailDir);
            // A self-signed certificate for 127.0.0.1, made anew each start; a client trusts smtp.crt.
            var request = new CertificateRequest("CN=127.0.0.1", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            File.WriteAllText(Path.Combine(mailDir, "smtp.crt"), certificate.ExportCertificatePem());
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
        }

        public void Run()
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        /// <summary>
        /// One session: nothing but EHLO and QUIT before STARTTLS, then any credentials are
        /// accepted; DATA ends at a lone "." and is written out with dot-stuffing undone.
        /// </summary>
        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.Latin1);
                    var writer = new StreamWriter(stream, Encoding.Latin1) { NewLine = "\r\n", AutoFlush = true };
                    writer.WriteLine("220 127.0.0.1 stand-in SMTP ready");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string command = line.Split(' ')[0].ToUpperInvariant();
                        if (!(stream is SslStream) && command != "EHLO" && command != "STARTTLS" && command != "QUIT")
                        {
                            writer.WriteLine("530 5.7.0 Must issue a STARTTLS command first");
                            continue;
                        }
                        switch (command)
                        {
                            case "EHLO":
                                writer.WriteLine("250-127.0.0.1");
                                if (!(stream is SslStream))
                                {
                                    writer.WriteLine("250-STARTTLS");
                                }
                                writer.WriteLine("250 AUTH LOGIN PLAIN");
                                break;
                            case "STARTTLS":
                                writer.WriteLine("220 Ready to start TLS");
                                var tls = new SslStream(stream);
                                tls.AuthenticateAsServer(certificate);
                                stream = tls;
                                reader = new StreamReader(stream, Encoding.Latin1);
                                writer = new StreamWriter(stream, Encoding.Latin1) { NewLine = "\r\n", AutoFlush = true };
                                break;
                            case "AUTH":
                                string[] parts = line.Split(' ');
                                if (parts.Length > 1 && parts[1].ToUpperInvariant() == "LOGIN")
                                {
                                    if (parts.Length < 3)
                                    {
                                        writer.WriteLine("334 VXNlcm5hbWU6");
                                        reader.ReadLine();
                                    }
                                    writer.WriteLine("334 UGFzc3dvcmQ6");
                                    reader.ReadLine();
                                }
                                else if (parts.Length == 2)
                                {
                                    writer.WriteLine("334 ");
                                    reader.ReadLine();
                                }
                                writer.WriteLine("235 2.7.0 Authentication successful");
                                break;
                            case "DATA":
                                writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                                var mail = new StringBuilder();
                                while ((line = reader.ReadLine()) != null && line != ".")
                                {
                                    mail.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                                }
                                string file = Path.Combine(mailDir, "mail" + Interlocked.Increment(ref mailCount).ToString("D4") + ".eml");
                                File.WriteAllText(file, mail.ToString(), Encoding.Latin1);
                                Console.WriteLine("mail written " + Path.GetFullPath(file));
                                writer.WriteLine("250 OK");
                                break;
                            case "QUIT":
                                writer.WriteLine("221 Bye");
                                return;
                            // Any other line gets 250 here, known command or not, where a real
                            // server answers 500 to an unknown command. DATA is also accepted with
                            // no MAIL FROM or RCPT TO before it, where a real server would answer
                            // 503.
                            default:
                                // HELO, MAIL FROM, RCPT TO, RSET, NOOP
                                writer.WriteLine("250 OK");
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("smtp error: " + e.Message);
                }
            }
        }
    }
}
