// Stand-in for the mail server MailSender's SmtpClient talks to: accepts every mail and writes it as a .eml file.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Servers
{
    public class SmtpSink
    {
        readonly TcpListener listener;
        readonly string mailDir;
        int mailCount;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public SmtpSink(int port, string mailDir)
        {
            this.mailDir = mailDir;
            Directory.CreateDirectory(mailDir);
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
        /// One session: any credentials are accepted; DATA ends at a lone "." and is written out
        /// with dot-stuffing undone.
        /// </summary>
        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var reader = new StreamReader(client.GetStream(), Encoding.Latin1);
                    var writer = new StreamWriter(client.GetStream(), Encoding.Latin1) { NewLine = "\r\n", AutoFlush = true };
                    writer.WriteLine("220 127.0.0.1 stand-in SMTP ready");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string command = line.Split(' ')[0].ToUpperInvariant();
                        switch (command)
                        {
                            case "EHLO":
                                writer.WriteLine("250-127.0.0.1");
                                writer.WriteLine("250 AUTH LOGIN PLAIN");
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
