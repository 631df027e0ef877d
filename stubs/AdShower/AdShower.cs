// Stand-in for the game's ad-network wrapper (ad SDK not available here): preloaded after the first frame, always ready; a rewarded video completes after one second.
using System;
using System.Collections;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class AdShower : MonoBehaviour
    {
        private const float VideoSeconds = 1f;

        private static AdShower instance;
        private static bool preloaded;

        static AdShower()
        {
            EngineHost.FrameTick += () => preloaded = true;
            EngineHost.Resetting += () => preloaded = false;
        }

        // Made on first use, on its own object that survives scene loads.
        public static AdShower Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject holder = new GameObject("AdShower");
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<AdShower>();
                }
                return instance;
            }
        }

        // True once a frame's updates have run (each frame sets it; a Reset clears it).
        public static bool IsPreload
        {
            get { return preloaded; }
        }

        public static bool IsReady
        {
            get { return true; }
        }

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        // Every video completes here, so the failure callback is never called.
        public void SetFailCallback(Action<string> onFail)
        {
        }

        public void ShowRewardVideoAd(Action onSuccess)
        {
            Debug.Log("AdShower rewarded video started");
            StartCoroutine(PlayVideo(onSuccess));
        }

        // Real time, as the game may be paused while the video plays.
        private IEnumerator PlayVideo(Action onSuccess)
        {
            yield return new WaitForSecondsRealtime(VideoSeconds);
            Debug.Log("AdShower rewarded video completed");
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
    }
}
