using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A card with one instance, found in the scene or created, then kept across scenes. Its
    /// PlayerPrefs keys are named after the card's class.
    /// </summary>
    public abstract class KeptCard<T> : BaseCard where T : KeptCard<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        protected override string KeyName { get { return typeof(T).Name + "_CardNum"; } }
        protected override string StarRewardKeyName { get { return typeof(T).Name + "_StarReward"; } }

        protected override void Awake()
        {
            // A second copy (from a scene loaded later) removes itself before it loads or
            // grants anything; the kept card grants what stars still owe, as the scene's card
            // would at its start.
            if (instance != null && instance != this)
            {
                enabled = false;
                Destroy(this);
                instance.SetStarReward(true);
                return;
            }
            instance = (T)this;
            DontDestroyOnLoad(gameObject);
            base.Awake();
        }
    }
}
