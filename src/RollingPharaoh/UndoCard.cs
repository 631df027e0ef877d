using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Undo card: using one takes the pharaoh's last move back. It has no star reward.
    /// </summary>
    public class UndoCard : BaseCard
    {
        private static UndoCard instance;

        /// <summary>
        /// Found in the scene or created, then kept across scenes.
        /// </summary>
        public static UndoCard Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<UndoCard>();
                    if (instance == null)
                    {
                        instance = new GameObject("UndoCard").AddComponent<UndoCard>();
                    }
                }
                return instance;
            }
        }

        protected override string KeyName { get { return "UndoCard_CardNum"; } }
        protected override string StarRewardKeyName { get { return "UndoCard_StarReward"; } }
        public override CardType ThisType { get { return CardType.Undo; } }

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
        /// A card is spent only when there is a roll to take back and the living pharaoh is still.
        /// </summary>
        public override void UseCard()
        {
            PlayerController controller = PlayerController.Instance;
            if (controller != null && controller.CanInput && !controller.IsDead && controller.RollStep > 0
                && !PlayerController.Active.IsRolling)
            {
                base.UseCard();
            }
        }

        protected override void OnUseCardSuccess()
        {
            PlayerController.Instance.Undo();
        }

        protected override int GetNewStarReward()
        {
            return 0;
        }
    }
}
