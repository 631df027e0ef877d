namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Undo card: using one takes the pharaoh's last move back. It has no star reward.
    /// </summary>
    public class UndoCard : KeptCard<UndoCard>
    {
        public override CardType ThisType { get { return CardType.Undo; } }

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
