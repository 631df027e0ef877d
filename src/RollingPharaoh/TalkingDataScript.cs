using UnityEngine;

namespace Dalrero.RollingPharaoh {
    /// <summary>
    /// Keeps one persistent instance across scene loads that starts analytics on Awake and ends the
    /// TalkingData session on destroy.
    /// </summary>
    public class TalkingDataScript : MonoBehaviour {
        private static TalkingDataScript instance = null;

        void Awake() {
            // A duplicate destroys itself before login, and OnDestroy still runs for it, calling
            // Close.
            if (instance != null) {
                Destroy(gameObject);
                return;
            }

            instance = this;
            DontDestroyOnLoad(gameObject);

            TalkingData.Login();
        }

        private void OnDestroy()
        {
            TalkingData.Close();
        }
    }
}
