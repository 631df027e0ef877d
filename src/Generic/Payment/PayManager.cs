/*
 * Runs payment orders from request to confirmation. PayAction reads the app ID, app key and
 * channel for the chosen pay type from Config.payDict, records the order in a list kept in
 * PlayerPrefs as JSON, then signs and posts it from a coroutine; dealResult opens the tn value of
 * the reply as a URL. After a request is posted, CheckOrder starts a coroutine that polls all
 * pending orders until none remain. CheckOrderOnce posts a signed status query per order, calls
 * OnPaySuccess on orders the reply marks paid, and removes and re-saves them. Orders are loaded in
 * Awake and polling starts in OnEnable, so orders still pending when the app closed are queried
 * again on the next start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalrero.RollingPharaoh;
using System;

namespace Dalrero.Generic.Payment
{
    public class PayManager : Singleton<PayManager>, IPrefabSingleton
    {
        /// <summary>
        /// Handle of the running poll loop, kept so CheckOrder can stop it before starting another;
        /// CheckOrderIE sets it back to null once the list empties.
        /// </summary>
        Coroutine curCheckCor;

        /// <summary>
        /// Prefab cloned by CreateWebViewer; curWebViewer is the instance OnReceivedMessage
        /// destroys when the pay message arrives.
        /// </summary>
        [SerializeField] UniWebView webViewPref;
        UniWebView curWebViewer;

        /// <summary>
        /// Set by PayAction to the pay type of the latest order.
        /// </summary>
        EPayType curPayType;

        /// <summary>
        /// Real-time seconds CheckOrderIE waits after each full pass over the pending orders.
        /// </summary>
        [SerializeField] float checkOrderPeriod = 0.2f;
        /// <summary>
        /// Limit checked in PayAction: with the default 1, starting a new order while one unpaid
        /// order remains cancels all orders instead of paying.
        /// </summary>
        [SerializeField] int maxUncompletedPayment = 1;

        /// <summary>
        /// Pending orders, oldest first, written to PlayerPrefs under PayInfoKeyName after each add
        /// or remove in PayAction and CheckOrderOnce.
        /// </summary>
        List<PayInfo> payInfoList = new List<PayInfo>();
        const string PayInfoKeyName = "PayManager_PayInfo";


        #region Unity method

        /// <summary>
        /// Unity runs Awake before OnEnable, so the first CheckOrder already sees orders saved by
        /// an earlier session.
        /// </summary>
        protected override void Awake()
        {
            LoadPayInfo();
        }

        void OnEnable()
        {
            // Starts polling only if orders are pending; with none it just logs.
            CheckOrder();
        }

        void OnDisable()
        {
            // One last status pass when the component is disabled.
            CheckOrderOnce();
        }

        #endregion

        #region PayInfo

        void SavePayInfo()
        {
            // The whole list is serialized each time, and PlayerPrefs.Save writes it to storage
            // right away.
            string payInfoString = Albevo.DataSaver.ToJson(payInfoList);
            PlayerPrefs.SetString(PayInfoKeyName, payInfoString);
            PlayerPrefs.Save();
        }

        void LoadPayInfo()
        {
            // No key means nothing was saved, so start with an empty list.
            if (PlayerPrefs.HasKey(PayInfoKeyName))
            {
                string payInfoString = PlayerPrefs.GetString(PayInfoKeyName);
                payInfoList = Albevo.DataSaver.FromJson<List<PayInfo>>(payInfoString);
            }
            else
            {
                payInfoList = new List<PayInfo>();
            }
        }

        public void CancelAllPayment()
        {
            // Drops pending orders from memory and storage without querying them, so OnPaySuccess
            // is never called for them here.
            payInfoList.Clear();
            PlayerPrefs.DeleteKey(PayInfoKeyName);
        }

        #endregion

        #region Pay

        public bool PayAction(EPayType payType, PurchaseInfo info)
        {
            // Query first so orders already paid are removed and do not count toward the limit
            // below.
            CheckOrderOnce();
            int price = info.totalPrice;
            // Example: limit 1 and one unpaid order left after the query gives 1 >= 1, so every
            // pending order is discarded, the user is told, and no new order is placed.
            if (payInfoList.Count >= maxUncompletedPayment)
            {
                CancelAllPayment();
                MessageManager.ShowMessage("你有未完成订单，现在已取消", "You have uncompleted orders, and they are cancel now.", 3f);
                return false;
            }
            curPayType = payType;
            // Entries are read by position: index 0 app ID, 1 app key, 2 channel type.
            string[] infos = Config.payDict[payType];
            string appId = infos[0];
            string appKey = infos[1];
            string payChannelType = infos[2];
            H5ViewModel vm = H5ViewModel.CreateModel();
            vm.mhtOrderAmt = price.ToString();
            vm.appId = appId;
            vm.appKey = appKey;
            vm.payChannelType = payChannelType;
            vm.mhtOrderName = "示例游戏";
            // OnReceivedMessage matches the pay path of this address and logs its money argument;
            // a price of 600 gives money=600.
            string frontNotifyUrl = "uniwebview://pay?money=" + price.ToString();
            vm.frontNotifyUrl = frontNotifyUrl;
            // The order is stored and saved before any request is sent, so quitting mid-payment
            // leaves it to be polled on the next start.
            payInfoList.Add(new PayInfo(payType, vm, info));
            SavePayInfo();
            switch (payType)
            {
                case EPayType.ALI:
                    // Only this branch sets outputType to 1, and its reply goes through OrderUri,
                    // which handles both markup and key-value replies.
                    vm.outputType = "1";
                    StartCoroutine(OrderUri(vm));
                    break;
                case EPayType.WECHAT:
                    StartCoroutine(OrderRequest(vm));
                    break;
                default:
                    Debug.LogFormat("目前不支持{0}方式的支付", payType);
                    // Unsupported types undo the add above by removing the last entry, the one
                    // just appended.
                    payInfoList.RemoveAt(payInfoList.Count - 1);
                    SavePayInfo();
                    break;
            }
            return true;
        }

        public void dealResult(Dictionary<string, string> dict)
        {
            // Any responseCode other than A001 logs every key and value plus responseMsg and stops
            // here, so no URL is opened.
            if (dict["responseCode"] != "A001")
            {
                foreach(var pair in dict)
                {
                    Debug.Log("Key:" + pair.Key + ",values:" + pair.Value);
                }
                Debug.LogError("支付失败,原因：" + dict["responseMsg"]);
                return;
            }
            string pay = dict["tn"];
            // On A001 the tn entry is handed to the platform as a URL to open.
            Application.OpenURL(pay);
        }

        public void CheckOrder()
        {
            if (payInfoList.Count > 0)
            {
                if (curCheckCor != null)
                {
                    // Stopping the old coroutine first keeps one poll loop even though each order
                    // request calls CheckOrder again.
                    StopCoroutine(curCheckCor);
                }
                curCheckCor = StartCoroutine(CheckOrderIE());
            }
            else
            {
                Debug.Log("order not find");
            }
        }

        IEnumerator CheckOrderIE()
        {
            while (payInfoList.Count > 0)
            {
                CheckOrderOnce();
                // WaitForSecondsRealtime ignores Time.timeScale, so polling goes on even when the
                // game sets timeScale to 0.
                yield return new WaitForSecondsRealtime(checkOrderPeriod);
            }

            // Clearing the handle tells the next CheckOrder there is no loop left to stop.
            curCheckCor = null;
            yield break;
        }

        public void CheckOrderOnce()
        {
            // Null or empty list: nothing to query.
            if (payInfoList == null || payInfoList.Count <= 0)
            {
                return;
            }

            int count = payInfoList.Count;
            // Walking backwards means RemoveAt(i) only shifts entries already visited, so no
            // pending order is skipped.
            for (var i = count - 1; i >= 0; i--)
            {
                PayInfo info = payInfoList[i];
                string orderNumber = info.orderNo;
                string appID = info.appID;
                // Each order gets its own signed status query built from its app ID and order
                // number; the post returns the reply as a string.
                H5ViewModel vm = H5ViewModel.CreateCheckModel(appID, orderNumber);
                string reqData = SignModel(vm);
                string orderResult = HttpClient.Post("https://pay.ipaynow.cn/", reqData);
                Dictionary<string, string> dicResultValue = ObjectConvert.StringDecodeValueToSortedDictionary(orderResult);
                // Paid only when both responseCode and transStatus equal A001; any other reply
                // leaves the order pending for the next pass.
                if (dicResultValue["responseCode"] == "A001" && dicResultValue["transStatus"] == "A001")
                {
                    Debug.LogFormat("支付成功, 订单号：{0}", orderNumber);
                    info.OnPaySuccess();
                    payInfoList.RemoveAt(i);
                    // Saving after each removal stores every confirmed payment as soon as it is
                    // handled.
                    SavePayInfo();
                }
                else
                {
                    Debug.LogFormat("支付未成功, 订单号：{0}", orderNumber);
                }
            }
        }

        #endregion

        #region Http Request

        public IEnumerator OrderRequest(H5ViewModel vm)
        {
            // Signs and posts the order, hands the parsed reply to dealResult, waits one frame,
            // then starts polling.
            string report = SignModel(vm);
            Debug.LogFormat("report = {0}", report);

            string url = "https://pay.ipaynow.cn/";
            string postResult = HttpClient.Post(url, report);
            Debug.LogFormat("postResult = {0}", postResult);
            Dictionary<string, string> dicKeyValue = ObjectConvert.StringDecodeValueToSortedDictionary(postResult);
            dealResult(dicKeyValue);
            // The post runs in the coroutine's first step; the yield only delays CheckOrder to the
            // next frame.
            yield return null;
            CheckOrder();
        }

        public IEnumerator OrderUri(H5ViewModel vm)
        {
            // Same flow as OrderRequest, but the reply may be markup, so tn is cut out of it by
            // hand.
            string report = SignModel(vm);
            Debug.LogFormat("report = {0}",report);

            string url = "https://pay.ipaynow.cn/";
            Dictionary<string, string> dicKeyValue = new Dictionary<string, string>();
            string tn = HttpClient.Post(url, report);
            Debug.LogFormat("postResult = {0}", tn);
            // Splits on the tokens body and script and drops empty pieces; a reply with neither
            // stays one piece and is parsed as key-value pairs.
            string[] paras = tn.Split(new string[] { "body", "script" }, StringSplitOptions.RemoveEmptyEntries);
            if (paras.Length == 1)
            {
                dicKeyValue = ObjectConvert.StringDecodeValueToSortedDictionary(tn);
                // The signature entry is removed from the parsed reply before dealResult sees it.
                dicKeyValue.Remove("signature");
            }
            else
            {
                // Otherwise the second piece holds tn after dropping 3 leading and 2 trailing
                // characters: a 20-character piece gives Substring(3, 15), indices 3 to 17.
                string text = paras[1];
                int length = text.Length - 5;
                tn = text.Substring(3, length);
                dicKeyValue.Add("tn", tn);
            }
            dealResult(dicKeyValue);
            yield return null;
            CheckOrder();
        }

        #endregion

        #region Tools

        string SignModel(H5ViewModel vm)
        {
            // Builds the request body, signed as MD5 of the model's sorted field string followed
            // by MD5 of the app key.
            string payChannelType = vm.payChannelType;
            string funcode = vm.funcode;
            string deviceType = vm.deviceType;
            string MhtSignType = vm.mhtSignType;
            string appKey = vm.appKey;
            // appKey is blanked before either model string is built and stays blank on vm, so its
            // value enters only through MD5(appKey).
            vm.appKey = string.Empty;
            string valueStr = ObjectConvert.getModelSortString(vm);
            string signature = Security.MD5(valueStr + Security.MD5(appKey));
            // These three fields are written back from copies taken before getModelSortString ran,
            // then the encoded body is built.
            vm.funcode = funcode;
            vm.deviceType = deviceType;
            vm.mhtSignType = MhtSignType;
            string str1 = ObjectConvert.getModelSortValueEncodeString(vm);
            // The signature goes on the end of the encoded field string as mhtSignature.
            str1 += "mhtSignature=" + signature;
            return str1;
        }

        void OnEvalJavaScriptFinished(UniWebView webView, string result)
        {
            Debug.Log("js脚本完成");
        }

        void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
        {
            // pay is the path of the frontNotifyUrl built in PayAction; any other message is only
            // logged.
            if ("pay".Equals(message.path))
            {
                Debug.Log("支付成功!,金钱数量为：" + message.args["money"]);
                // Closes the web view and queries at once instead of waiting for the next poll.
                Destroy(curWebViewer.gameObject);
                CheckOrderOnce();
            }
            else
            {
                Debug.LogFormat("支付失败？{0}", message);
            }
        }

        void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
        {
            if (success)
            {
                // The view is shown only once its page has loaded, with a 0.4 s transition and no
                // slide edge.
                webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
                Debug.Log("页面加载成功");
            }
            else
            {
                Debug.LogError("Something wrong in webview loading: " + errorMessage);
            }
        }

        UniWebView CreateWebViewer()
        {
            UniWebView t = Instantiate(webViewPref);
            // Each clone is wired to the three handlers below before it is returned.
            t.OnLoadComplete += OnLoadComplete;
            t.OnReceivedMessage += OnReceivedMessage;
            t.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
            return t;
        }

        #endregion

        public static string GetMoneyString(int money)
        {
            // money is in hundredths: 1234 gives $12.34 and 5 gives $0.05, the :00 format padding
            // the remainder to two digits.
            return string.Format("${0}.{1:00}", money / 100, money % 100);
        }

    }
}
