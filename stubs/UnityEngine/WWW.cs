// Stand-in for Unity's WWW and WWWForm (engine not available here): real HTTP, but only to hosts that PHARAOH_WWW_HOSTS maps to this machine.
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0)
            {
                body.Append('&');
            }
            body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        }

        // The fields as application/x-www-form-urlencoded.
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(body.ToString()); }
        }
    }

    // A request starts at once on a background task; a coroutine waits for isDone. The host runs
    // frames faster than real time, so isDone waits for the reply: it is there by the next frame.
    // Without a form it is a GET, with one a POST of the form's data.
    public class WWW
    {
        private static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly Task request;
        private volatile bool done;
        private string responseError;
        private string responseText = "";

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            Uri target = MapToLocal(url);
            if (target == null)
            {
                responseError = "network unavailable";
                done = true;
                return;
            }
            byte[] body = form == null ? null : form.data;
            request = Task.Run(() => Send(target, body));
        }

        public bool isDone
        {
            get
            {
                request?.Wait();
                return done;
            }
        }

        public string error
        {
            get { return done ? responseError : null; }
        }

        public string text
        {
            get { return done ? responseText : ""; }
        }

        private async Task Send(Uri target, byte[] body)
        {
            try
            {
                HttpResponseMessage response;
                if (body == null)
                {
                    response = await client.GetAsync(target);
                }
                else
                {
                    ByteArrayContent content = new ByteArrayContent(body);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    response = await client.PostAsync(target, content);
                }
                using (response)
                {
                    responseText = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        responseError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                responseError = e.Message;
            }
            done = true;
        }

        // "host=127.0.0.1:port,host2=..." sends a named host to a stand-in server on this machine;
        // any other host, or a mapping that leaves the machine, gives null (never contacted).
        private static Uri MapToLocal(string url)
        {
            Uri uri;
            string hosts = Environment.GetEnvironmentVariable("PHARAOH_WWW_HOSTS");
            if (string.IsNullOrEmpty(hosts) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return null;
            }
            foreach (string entry in hosts.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                int eq = entry.IndexOf('=');
                Uri target;
                if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)
                    && Uri.TryCreate("http://" + entry.Substring(eq + 1).Trim() + uri.PathAndQuery, UriKind.Absolute, out target))
                {
                    return target.IsLoopback ? target : null;
                }
            }
            return null;
        }
    }
}
