// Stand-in for the TalkingData Game Analytics SDK (SDK not available here): each call is written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TalkingDataGA
{
    public static void OnStart(string appID, string channelId)
    {
        Debug.Log("TalkingData OnStart " + appID + " " + channelId);
    }

    public static void OnEnd()
    {
        Debug.Log("TalkingData OnEnd");
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string data = parameters == null ? "" : string.Join(", ", parameters.Select(pair => pair.Key + "=" + pair.Value));
        Debug.Log("TalkingData OnEvent " + actionId + " {" + data + "}");
    }
}

public class TDGAAccount
{
    private readonly string accountId;

    private TDGAAccount(string accountId)
    {
        this.accountId = accountId;
    }

    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TalkingData SetAccount " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetLevel(int level)
    {
        Debug.Log("TalkingData SetLevel " + accountId + " " + level);
    }
}

public class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        Debug.Log("TalkingData Mission OnBegin " + missionId);
    }

    public static void OnCompleted(string missionId)
    {
        Debug.Log("TalkingData Mission OnCompleted " + missionId);
    }

    public static void OnFailed(string missionId, string failedCause)
    {
        Debug.Log("TalkingData Mission OnFailed " + missionId + " " + failedCause);
    }
}

public class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        Debug.Log("TalkingData Item OnPurchase " + item + " x" + itemNumber + " price " + priceInVirtualCurrency);
    }

    public static void OnUse(string item, int itemNumber)
    {
        Debug.Log("TalkingData Item OnUse " + item + " x" + itemNumber);
    }
}

public class TDGAVirtualCurrency
{
    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        Debug.Log("TalkingData VirtualCurrency OnReward " + virtualCurrencyAmount + " " + reason);
    }
}
