using System.Linq;
using System.Net;
using System.Text;

namespace Albevo.Net
{
    public static class PackerWWW
    {
        /// <summary>
        /// Form data as text for the log, one decoded field a line; for example
        /// "totalStars=12&amp;totalSteps=80" gives "totalStars=12" and "totalSteps=80".
        /// </summary>
        public static string ToString(byte[] data)
        {
            var fields = Encoding.UTF8.GetString(data).Split('&');
            return string.Join("\n", fields.Select(field => WebUtility.UrlDecode(field)));
        }
    }
}
