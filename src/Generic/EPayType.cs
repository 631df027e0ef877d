namespace Dalrero.Generic
{
    /// <summary>
    /// Payment channels. PayManager pays only through ALI and WECHAT and refuses the others. The
    /// values are saved with pending orders, so new members go at the end.
    /// </summary>
    public enum EPayType
    {
        ALI,
        WECHAT,
        UNION,
    }
}
