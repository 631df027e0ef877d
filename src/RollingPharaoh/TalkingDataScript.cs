using UnityEngine;

namespace Dalrero.RollingPharaoh {
    /// <summary>
    /// Keeps one persistent instance across scene loads that starts analytics on Awake and ends the
    /// TalkingData session on destroy.
    /// </summary>
    public class TalkingDataScript : MonoBehaviour {
        private static TalkingDataScript instance = null;

        void Awake() {
            // A duplicate destroys itself before login; only the persistent instance closes the
            // session.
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
            if (instance == this)
            {
                TalkingData.Close();
            }
        }
    }
}
