// Stand-in for the game's servers: the game server (game.example: progress/top, data/exists) and the records server (records.example: mail/add), answering in the NetData envelope, plus an SMTP sink (SmtpSink.cs); 127.0.0.1 only, state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Servers
{
    /// <summary>
    /// Each connection is served on its own task: the server reads one request, merges query and
    /// body form fields (body fields win on a clash) and always replies 200 with the outcome in the
    /// JSON envelope's status. Totals and mail records are kept only in memory behind one lock, so
    /// they are lost when the process ends.
    /// </summary>
    public static class Program
    {
        const int TopCount = 10;

        class Totals
        {
            public string key;
            public string username;
            public int totalStars;
            public int totalSteps;
        }

        static readonly object stateLock = new object();
        static readonly Dictionary<string, Totals> totalsByDevice = new Dictionary<string, Totals>();
        static readonly List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();

        public static void Main(string[] args)
        {
            int httpPort = args.Length > 0 ? int.Parse(args[0]) : 5080;
            int smtpPort = args.Length > 1 ? int.Parse(args[1]) : 25;
            string mailDir = args.Length > 2 ? args[2] : "mail";

            var http = new TcpListener(IPAddress.Loopback, httpPort);
            http.Start();
            var smtp = new SmtpSink(smtpPort, mailDir);
            Console.WriteLine("http 127.0.0.1:" + ((IPEndPoint)http.LocalEndpoint).Port);
            Console.WriteLine("smtp 127.0.0.1:" + smtp.Port);
            Console.WriteLine("mail " + Path.GetFullPath(mailDir));

            Task.Run(smtp.Run);
            while (true)
            {
                TcpClient client = http.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string remote = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                    string[] head = ReadHead(stream).Split("\r\n");
                    string[] requestLine = head[0].Split(' ');
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (string line in head.Skip(1))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0)
                        {
                            headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                        }
                    }
                    if (headers.TryGetValue("Expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    {
                        stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    }
                    int length = headers.TryGetValue("Content-Length", out string lengthText) ? int.Parse(lengthText) : 0;
                    byte[] body = new byte[length];
                    stream.ReadExactly(body, 0, length);

                    string target = requestLine[1];
                    if (target.StartsWith("http://"))
                    {
                        target = target.Substring(target.IndexOf('/', 7));
                    }
                    int query = target.IndexOf('?');
                    string path = (query < 0 ? target : target.Substring(0, query)).Trim('/');
                    var fields = ParseForm(query < 0 ? "" : target.Substring(query + 1));
                    foreach (var pair in ParseForm(Encoding.UTF8.GetString(body)))
                    {
                        fields[pair.Key] = pair.Value;
                    }

                    Console.WriteLine(requestLine[0] + " /" + path + " " + string.Join("&", fields.Select(f => f.Key + "=" + f.Value)));
                    string json;
                    try
                    {
                        json = Answer(requestLine[0], path, fields, remote) ?? Envelope(2, null);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("system error: " + e.Message);
                        json = Envelope(1, null);
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(json);
                    string reply = "HTTP/1.1 200 OK\r\n"
                        + "Content-Type: application/json; charset=utf-8\r\n"
                        + "Content-Length: " + bytes.Length + "\r\n"
                        + "Connection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(reply));
                    stream.Write(bytes);
                }
                catch (Exception e)
                {
                    Console.WriteLine("http error: " + e.Message);
                }
            }
        }

        static string ReadHead(Stream stream)
        {
            var head = new List<byte>();
            while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    throw new IOException("connection closed in request head");
                }
                head.Add((byte)b);
            }
            return Encoding.ASCII.GetString(head.ToArray(), 0, head.Count - 4);
        }

        static Dictionary<string, string> ParseForm(string text)
        {
            var fields = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                fields[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return fields;
        }

        static string Envelope(int status, object data)
        {
            return JsonConvert.SerializeObject(new { status, data });
        }

        /// <summary>
        /// The envelope for a route, or null for an unknown route (status 2, an illegal request).
        /// Status 3 means missing fields; a request that fails here (a total that is not a number)
        /// is answered with status 1, a system error.
        /// </summary>
        static string Answer(string method, string path, Dictionary<string, string> fields, string remote)
        {
            lock (stateLock)
            {
                switch (path)
                {
                    case "progress/top":
                        if (!fields.ContainsKey("totalStars") || !fields.ContainsKey("totalSteps"))
                        {
                            return Envelope(3, null);
                        }
                        // The game posts no device id here, so its totals are kept under the posting address.
                        string key = fields.TryGetValue("deviceId", out string id) ? id : remote;
                        totalsByDevice[key] = new Totals
                        {
                            key = key,
                            username = fields.TryGetValue("username", out string name) ? name : key,
                            totalStars = int.Parse(fields["totalStars"]),
                            totalSteps = int.Parse(fields["totalSteps"]),
                        };
                        return Envelope(0, Ranking(key));
                    case "data/exists":
                        if (!fields.TryGetValue("deviceId", out string device))
                        {
                            return Envelope(3, null);
                        }
                        return Envelope(0, totalsByDevice.ContainsKey(device) || records.Any(r => r.TryGetValue("deviceId", out string d) && d == device));
                    case "mail/add":
                        if (method == "GET")
                        {
                            return Envelope(0, records);
                        }
                        if (!fields.ContainsKey("content"))
                        {
                            return Envelope(3, null);
                        }
                        records.Add(fields);
                        return Envelope(0, null);
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Most stars first, then fewest steps. Neighbours are given only when the device is
        /// outside the top list and they are not in it either.
        /// </summary>
        static object Ranking(string key)
        {
            List<Totals> rows = totalsByDevice.Values
                .OrderByDescending(t => t.totalStars)
                .ThenBy(t => t.totalSteps)
                .ThenBy(t => t.key, StringComparer.Ordinal)
                .ToList();
            int index = rows.FindIndex(t => t.key == key);
            Func<Totals, object> row = t => new { t.totalStars, t.totalSteps, t.username };
            bool outside = index >= TopCount;
            return new
            {
                userRank = index + 1,
                totalCount = rows.Count,
                top = rows.Take(TopCount).Select(row).ToArray(),
                prevUser = outside && index - 1 >= TopCount ? row(rows[index - 1]) : null,
                nextUser = outside && index + 1 < rows.Count ? row(rows[index + 1]) : null,
            };
        }
    }
}
