// Stand-in for Unity Analytics (service not available here): events are written to the log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void SetUserId(string userId)
        {
            Debug.Log("Analytics SetUserId " + userId);
        }

        public static void CustomEvent(string customEventName)
        {
            Debug.Log("Analytics CustomEvent " + customEventName);
        }

        /// <summary>
        /// Unity returns an AnalyticsResult here, while this stub returns nothing.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value));
            Debug.Log("Analytics CustomEvent " + customEventName + " {" + data + "}");
        }
    }
}
