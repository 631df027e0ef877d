namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Resurrection card: using one brings the dead pharaoh back. One card is owed for each
    /// perfect (3-star) level.
    /// </summary>
    public class ResurrectManager : KeptCard<ResurrectManager>
    {
        public override CardType ThisType { get { return CardType.Resurgence; } }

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
