using System.Collections.Generic;
using Dalrero.Generic;

/// <summary>
/// iPayNow settings per pay type: app id, app key and pay channel type. The id and key are
/// placeholders for the real merchant values.
/// </summary>
public static class Config
{
    public static Dictionary<EPayType, string[]> payDict = new Dictionary<EPayType, string[]>
    {
        { EPayType.ALI, new string[] { "YOUR_IPAYNOW_APP_ID", "YOUR_IPAYNOW_APP_KEY", "12" } },
        { EPayType.WECHAT, new string[] { "YOUR_IPAYNOW_APP_ID", "YOUR_IPAYNOW_APP_KEY", "13" } },
        { EPayType.UNION, new string[] { "YOUR_IPAYNOW_APP_ID", "YOUR_IPAYNOW_APP_KEY", "11" } },
    };
}
