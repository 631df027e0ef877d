using System.Collections;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Hint card: using one plays the level's stored solution. The player's own rolls are taken
    /// back first, then the solution rolls the pharaoh to the goal while the player's input
    /// waits. One card is owed for each perfect (3-star) level.
    /// </summary>
    public class HintManager : KeptCard<HintManager>
    {
        /// <summary>
        /// The pharaoh the hint was used on; a new pharaoh (restart, next level) has none.
        /// </summary>
        private static PlayerController hintPlayer;

        [SerializeField]
        private float moveInterval = 0.2f;

        /// <summary>
        /// True once the hint has been used on the current pharaoh.
        /// </summary>
        public static bool HasUseHint
        {
            get
            {
                return hintPlayer != null && hintPlayer == PlayerController.Instance;
            }
        }

        public override CardType ThisType { get { return CardType.Hint; } }

        public static int GetMinStep(string mapName)
        {
            return PassRollSaver.GetMinStep(mapName);
        }

        /// <summary>
        /// Plays the solution without spending a card. Nothing happens when it was already used
        /// on this pharaoh, with no pharaoh, or while input is off (dead, won).
        /// </summary>
        public static void ShowHint()
        {
            PassRollSaver.LevelPassData passData = GetHintToPlay();
            if (passData == null)
            {
                return;
            }
            hintPlayer = PlayerController.Instance;
            Instance.StartCoroutine(Instance.PlayingHint(hintPlayer, passData));
        }

        /// <summary>
        /// A card is spent only when the hint can start.
        /// </summary>
        public override void UseCard()
        {
            if (GetHintToPlay() != null)
            {
                base.UseCard();
            }
        }

        protected override void OnUseCardSuccess()
        {
            ShowHint();
        }

        protected override int GetNewStarReward()
        {
            return GetPerfectLevelNumber();
        }

        /// <summary>
        /// The level's solution when a hint can start now, else null; a level without one says so.
        /// </summary>
        static PassRollSaver.LevelPassData GetHintToPlay()
        {
            PlayerController controller = PlayerController.Instance;
            if (controller == null || !controller.CanInput || controller.IsDead || HasUseHint)
            {
                return null;
            }
            PassRollSaver.LevelPassData passData = GameController.GetPassRoll();
            if (passData == null)
            {
                MessageManager.ShowMessage("这一关没有提示！", "No hint for this level!", 3f);
            }
            return passData;
        }

        /// <summary>
        /// Stops as soon as that pharaoh is gone or dies.
        /// </summary>
        static bool IsPlayingOn(PlayerController controller)
        {
            return controller != null && controller == PlayerController.Instance && !controller.IsDead;
        }

        IEnumerator PlayingHint(PlayerController controller, PassRollSaver.LevelPassData passData)
        {
            // Back to the start pose: Undo refuses while something moves, so it is asked again
            // each frame until every roll is taken back.
            while (IsPlayingOn(controller) && controller.RollStep > 0)
            {
                controller.Undo();
                yield return null;
            }

            if (!IsPlayingOn(controller))
            {
                yield break;
            }
            controller.CanInput = false;
            foreach (RollDirection roll in passData.rolls)
            {
                yield return new WaitForSeconds(moveInterval);
                if (roll == RollDirection.None)
                {
                    PlayerRoll lastActive = PlayerController.Active;
                    while (IsPlayingOn(controller) && lastActive.status == PlayerStatus.Split && PlayerController.Active == lastActive)
                    {
                        // Switching is the player's button, so input is let through for it.
                        controller.CanInput = true;
                        PlayerController.SwitchSplit();
                        controller.CanInput = false;
                        if (PlayerController.Active == lastActive)
                        {
                            yield return null;
                        }
                    }
                }
                else
                {
                    int lastStep = controller.RollStep;
                    while (IsPlayingOn(controller) && controller.RollStep == lastStep)
                    {
                        PlayerController.SetInput(roll, true, false);
                        yield return null;
                    }
                }

                // Waits for the roll and for what the devices make of it.
                while (IsPlayingOn(controller) && PlayerController.Active.IsRolling)
                {
                    yield return null;
                }
                if (!IsPlayingOn(controller))
                {
                    break;
                }
            }

            // The solution ends on the goal, where the victory keeps input off; a death gives it
            // back for the resurrection.
            if (controller != null && controller.IsDead)
            {
                controller.CanInput = true;
            }
        }
    }
}
