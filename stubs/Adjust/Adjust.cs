// Stand-in for the Adjust SDK (SDK not available here): each call is written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.adjust.sdk
{
    /// <summary>
    /// Only Production exists here, while the Adjust SDK's enum also has Sandbox.
    /// </summary>
    public enum AdjustEnvironment
    {
        Production
    }

    public class AdjustConfig
    {
        internal readonly string appToken;
        internal readonly AdjustEnvironment environment;

        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }
    }

    public class AdjustEvent
    {
        internal readonly string eventToken;
        internal readonly List<KeyValuePair<string, string>> partnerParameters = new List<KeyValuePair<string, string>>();

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void addPartnerParameter(string key, string value)
        {
            partnerParameters.Add(new KeyValuePair<string, string>(key, value));
        }
    }

    public class Adjust : MonoBehaviour
    {
        public static void start(AdjustConfig adjustConfig)
        {
            Debug.Log("Adjust start " + adjustConfig.appToken + " " + adjustConfig.environment);
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            string data = string.Join(", ", adjustEvent.partnerParameters.Select(pair => pair.Key + "=" + pair.Value));
            Debug.Log("Adjust trackEvent " + adjustEvent.eventToken + " {" + data + "}");
        }

        public static void setDeviceToken(string deviceToken)
        {
            Debug.Log("Adjust setDeviceToken " + deviceToken);
        }
    }
}
