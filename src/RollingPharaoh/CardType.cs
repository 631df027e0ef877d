namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// The helper cards. Saved by number (PlayerPrefs purchase records), so keep the order.
    /// </summary>
    public enum CardType
    {
        Hint,
        Resurgence,
        StageUnlock,
        Undo,
    }
}
