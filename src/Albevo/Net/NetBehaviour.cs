/*
 * Base for components that talk to the game server. Post asks GetWWW for a request and hands it to
 * WWWBehaviour with FeedbackFunc as the callback, and FeedbackFunc unwraps the reply. Subclasses
 * choose the path through minUrl or URL, the request body through GetWWWForm, and the payload type
 * through DataType; OnFeedback receives the parsed payload. Replies come in a NetData envelope,
 * where status 0 carries the payload and any other status is logged and dropped.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Albevo.Net
{
    public abstract class NetBehaviour : MonoBehaviour
    {
        public const string BaseURL = @"http://game.example/";
        virtual public string URL { get { return BaseURL + minUrl; } }

        protected virtual string minUrl { get { return string.Empty; } }
        public abstract System.Type DataType { get; }

        protected virtual string KeyName { get{ return "Net_" + this.GetType(); } }

        /// <summary>
        /// When set, the component posts once each time it is enabled, including the first enable
        /// after load.
        /// </summary>
        [SerializeField] protected bool PostOnEnable = true;

        [ContextMenu("Post")]
        public void Post()
        {
            WWW www = GetWWW();
            if (www != null)
            {
                WWWBehaviour.Post(gameObject, www, FeedbackFunc);
            }
        }

        virtual protected void OnEnable()
        {
            if (PostOnEnable) Post();
        }

        virtual protected void FeedbackFunc(WWW www)
        {
            string dataJson = GetDataFromWWW(www);
            var dataObj = GetDataFromJson(dataJson);
            // OnFeedback runs only for status 0, yet it receives null when the payload was empty
            // or [].
            if (dataJson != null)
            {
                OnFeedback(dataObj);
            }
        }

        abstract protected void OnFeedback(object dataObj);

        protected object GetDataFromJson(string dataJson)
        {
            Debug.LogFormat("\"{0}\"", dataJson);
            if (dataJson != null && dataJson != string.Empty && dataJson != "[]")
            {
                return DataSaver.FromJson(dataJson, DataType);
            }
            return null;
        }

        /// <summary>
        /// With no form the request is a plain GET to URL; with a form it becomes a POST.
        /// </summary>
        virtual protected WWW GetWWW()
        {
            WWWForm form = GetWWWForm();
            if (form != null)
            {
                Debug.Log(PackerWWW.ToString(form.data));
                return new WWW(URL, form);
            }
            else
            {
                return new WWW(URL);
            }
        }

        virtual protected WWWForm GetWWWForm()
        {
            return null;
        }

        /// <summary>
        /// Returns the payload text for status 0, or an empty string when that payload is null. A
        /// transport error or any other status logs the cause and returns null.
        /// </summary>
        protected static string GetDataFromWWW(WWW www)
        {
            if (www.error == null)
            {
                NetData netData = DataSaver.FromJson<NetData>(www.text);
                switch (netData.status)
                {
                    default:
                        break;
                    case 0:
                        return netData.data != null ? netData.data.ToString() : string.Empty;
                    case 1:
                        Debug.Log("系统出错，请稍后再试");
                        break;
                    case 2:
                        Debug.Log("请求不合法");
                        break;
                    case 3:
                        Debug.Log("参数不完整");
                        break;
                }
            }
            else
            {
                Debug.LogFormat("www.error = {0}", www.error);
            }
            return null;
        }

        /// <summary>
        /// Unity's per-device identifier; BreakMinStepNB sends it as deviceId.
        /// </summary>
        public static string GetUserID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// 获取ios 或 安卓设备名称
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceName()
        {
            return UserDeviceName.UserName;
        }
    }
}
