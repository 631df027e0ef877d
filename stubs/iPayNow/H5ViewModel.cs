// Stand-in for the iPayNow H5 payment SDK's request model (SDK not available here).
using System;

public class H5ViewModel
{
    internal const string OrderFuncode = "WP001";
    internal const string QueryFuncode = "MQ002";

    private static int lastOrder;

    public string appId;
    public string appKey;
    public string mhtOrderNo;
    public string mhtOrderAmt;
    public string mhtOrderName;
    public string payChannelType;
    public string frontNotifyUrl;
    public string outputType;
    public string funcode;
    public string deviceType;
    public string mhtSignType;

    // A new order request with a fresh order number.
    public static H5ViewModel CreateModel()
    {
        H5ViewModel model = new H5ViewModel();
        model.funcode = OrderFuncode;
        model.deviceType = "0601";
        model.mhtSignType = "MD5";
        model.outputType = "0";
        model.mhtOrderNo = DateTime.Now.ToString("yyyyMMddHHmmssfff") + (++lastOrder).ToString("D4");
        return model;
    }

    // A request for the state of an order.
    public static H5ViewModel CreateCheckModel(string appId, string mhtOrderNo)
    {
        H5ViewModel model = new H5ViewModel();
        model.funcode = QueryFuncode;
        model.deviceType = "0601";
        model.mhtSignType = "MD5";
        model.appId = appId;
        model.mhtOrderNo = mhtOrderNo;
        return model;
    }
}
