using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Resurrection card: using one brings the dead pharaoh back. One card is owed for each
    /// perfect (3-star) level.
    /// </summary>
    public class ResurrectManager : BaseCard
    {
        private static ResurrectManager instance;

        /// <summary>
        /// Found in the scene or created, then kept across scenes.
        /// </summary>
        public static ResurrectManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ResurrectManager>();
                    if (instance == null)
                    {
                        instance = new GameObject("ResurrectManager").AddComponent<ResurrectManager>();
                    }
                }
                return instance;
            }
        }

        protected override string KeyName { get { return "ResurrectManager_CardNum"; } }
        protected override string StarRewardKeyName { get { return "ResurrectManager_StarReward"; } }
        public override CardType ThisType { get { return CardType.Resurgence; } }

        protected override void Awake()
        {
            // A second copy (from a scene loaded later) removes itself before it loads or
            // grants anything.
            if (instance != null && instance != this)
            {
                enabled = false;
                Destroy(this);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            base.Awake();
        }

        /// <summary>
        /// A card is spent only on a dead pharaoh.
        /// </summary>
        public override void UseCard()
        {
            if (PlayerController.Instance != null && PlayerController.Instance.IsDead)
            {
                base.UseCard();
            }
        }

        protected override void OnUseCardSuccess()
        {
            GameController.PlayerResurrect();
        }

        protected override int GetNewStarReward()
        {
            return GetPerfectLevelNumber();
        }
    }
}
