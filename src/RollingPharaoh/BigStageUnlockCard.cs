using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Stage unlock card: opens the stage of the button that asked (activeButton) for an hour;
    /// an ad opens it for a quarter of an hour. One card is owed for each perfect stage.
    /// </summary>
    public class BigStageUnlockCard : BaseCard
    {
        /// <summary>
        /// The locked stage button whose unlock menu is open.
        /// </summary>
        public static BigStageButton activeButton;

        private static BigStageUnlockCard instance;

        /// <summary>
        /// Found in the scene or created, then kept across scenes.
        /// </summary>
        public static BigStageUnlockCard Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<BigStageUnlockCard>();
                    if (instance == null)
                    {
                        instance = new GameObject("BigStageUnlockCard").AddComponent<BigStageUnlockCard>();
                    }
                }
                return instance;
            }
        }

        protected override string KeyName { get { return "BigStageUnlockCard_CardNum"; } }
        protected override string StarRewardKeyName { get { return "BigStageUnlockCard_StarReward"; } }
        public override CardType ThisType { get { return CardType.StageUnlock; } }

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
        /// Without a stage waiting to be unlocked no card is spent.
        /// </summary>
        public override void UseCard()
        {
            if (activeButton != null)
            {
                base.UseCard();
            }
        }

        public void UnlockByAd()
        {
            if (activeButton != null)
            {
                activeButton.UnlockByAd();
            }
        }

        protected override void OnUseCardSuccess()
        {
            activeButton.UnlockByUsingCard();
        }

        protected override int GetNewStarReward()
        {
            return GetPerfectStageNumber();
        }
    }
}
