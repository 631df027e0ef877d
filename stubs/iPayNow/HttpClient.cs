// Stand-in for the iPayNow SDK's HttpClient: the billing stand-in, with its own in-memory order book; it never touches the network.
using System;
using System.Collections.Generic;
using UnityEngine;

// Answers in the SDK's "key=value&..." form. An order request (funcode WP001) records the order by
// its mhtOrderNo as unpaid and answers responseCode A001, transStatus A003 and a tn to open. A query (funcode MQ002)
// answers the order's transStatus: A003 (unpaid) unless a test called MarkPaid, then A001. Nothing
// here ever pays an order by itself.
public class HttpClient
{
    private static readonly Dictionary<string, bool> paidByOrder = new Dictionary<string, bool>();

    static HttpClient()
    {
        EngineHost.Resetting += paidByOrder.Clear;
    }

    public static string Post(string url, string postData)
    {
        Dictionary<string, string> request = ObjectConvert.StringDecodeValueToSortedDictionary(postData);
        string funcode = Field(request, "funcode");
        string orderNo = Field(request, "mhtOrderNo");
        SortedDictionary<string, string> answer = new SortedDictionary<string, string>(StringComparer.Ordinal);
        answer["appId"] = Field(request, "appId");
        answer["funcode"] = funcode;
        answer["mhtOrderNo"] = orderNo;
        bool paid;
        if (funcode == H5ViewModel.OrderFuncode && orderNo != "")
        {
            paidByOrder[orderNo] = false;
            answer["responseCode"] = "A001";
            answer["responseMsg"] = "success";
            answer["tn"] = "ipaynow-standin://pay?mhtOrderNo=" + orderNo;
            answer["transStatus"] = "A003";
        }
        else if (funcode == H5ViewModel.QueryFuncode && paidByOrder.TryGetValue(orderNo, out paid))
        {
            answer["responseCode"] = "A001";
            answer["responseMsg"] = "success";
            answer["transStatus"] = paid ? "A001" : "A003";
        }
        else
        {
            answer["responseCode"] = "A002";
            answer["responseMsg"] = funcode == H5ViewModel.QueryFuncode ? "order not found" : "unknown request";
        }
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> pair in answer)
        {
            pairs.Add(pair.Key + "=" + Uri.EscapeDataString(pair.Value));
        }
        return string.Join("&", pairs);
    }

    /// <summary>
    /// For tests only: marks a recorded order paid, as the payment service would after a real
    /// payment. False when the order book has no such order.
    /// </summary>
    public static bool MarkPaid(string orderNo)
    {
        if (orderNo == null || !paidByOrder.ContainsKey(orderNo))
        {
            return false;
        }
        paidByOrder[orderNo] = true;
        return true;
    }

    private static string Field(Dictionary<string, string> request, string key)
    {
        string value;
        return request.TryGetValue(key, out value) ? value : "";
    }
}
