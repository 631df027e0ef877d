namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Stage unlock card: opens the stage of the button that asked (activeButton) for an hour;
    /// an ad opens it for a quarter of an hour. One card is owed for each perfect stage.
    /// </summary>
    public class BigStageUnlockCard : KeptCard<BigStageUnlockCard>
    {
        /// <summary>
        /// The locked stage button whose unlock menu is open.
        /// </summary>
        public static BigStageButton activeButton;

        public override CardType ThisType { get { return CardType.StageUnlock; } }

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
