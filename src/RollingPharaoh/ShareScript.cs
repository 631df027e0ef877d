/*
 * Shares the game through ShareSDK and rewards the first successful share on each day value.
 * ShowShareMenu captures a screenshot, builds content with GetMultiPlatformContent and opens the
 * platform menu; ShareToFacebook sends the same content straight to Facebook. That content is an
 * image share carrying the title, text, link and screenshot, with a text-only variant for WeChat.
 * OnShareResultHandler logs an analytics event for each outcome and, on success, stores the day
 * and invokes onShareSuccess only when TimeShower.GetDay exceeds the day kept in PlayerPrefs.
 */
using System.Collections;
using Dalrero.RollingPharaoh;
using cn.sharesdk.unity3d;
using Albevo;
using UnityEngine;
using UnityEngine.Events;

namespace Dalrero.RollingPharaoh
{

    public class ShareScript : MonoBehaviour
    {
        /// <summary>
        /// This relative path goes to CaptureScreenshot in ShowShareMenu, and its cross-platform
        /// form becomes the shared image in GetContent.
        /// </summary>
        public const string ImageSavePath = "Data/ShareImg.png";
        public static string ImageSharedPath
        {
            get
            {
                return DataSaver.GetCrossPlatformPath(ImageSavePath);
            }
        }

        /// <summary>
        /// Reward hook, invoked from OnShareResultHandler at most once per day value.
        /// </summary>
        [SerializeField] UnityEvent onShareSuccess;

        const string LastShareDayKeyName = "Share_LastShareDay";
        public int LastShareDay
        {
            get
            {
                // An unset key reads as 0, so the first success on any day value above 0 counts.
                return PlayerPrefs.HasKey(LastShareDayKeyName) ? PlayerPrefs.GetInt(LastShareDayKeyName) : 0;
            }
            private set
            {
                PlayerPrefs.SetInt(LastShareDayKeyName, value);
            }
        }

        public const string SharedURL = "https://www.taptap.com/app/48466/review";

        ShareSDK ssdk;

        // Use this for initialization
        void Start()
        {
            // ssdk is assigned only here, so share calls before Start runs have no SDK; only the
            // share handler is registered.
            ssdk = this.gameObject.GetComponent<ShareSDK>();
            ssdk.shareHandler = OnShareResultHandler;


        }

        public void ShowShareMenu(bool showStep)
        {
            // The reward hint is shown on every menu opening, even if today's reward was already
            // given.
            MessageManager.ShowMessage("每日首次分享都可以获得奖励哦！！！", "Share everyday to get reward!", 3f);
            ScreenCapture.CaptureScreenshot(ImageSavePath);
            ShareContent content = GetMultiPlatformContent(showStep);
            ShowPlatFormList(content);
        }

        public void OpenURL()
        {
            Application.OpenURL(SharedURL);
        }

        public void ShowPlatFormList(ShareContent content)
        {
            ssdk.ShowPlatformList(null, content, 100, 100);
            // An analytics event is logged on each menu opening, whatever the later outcome.
            TalkingData.CustomEvent("Click share button");
        }

        public void ShareToFacebook(bool showStep)
        {
            ShareContent content = GetMultiPlatformContent(showStep);
            ssdk.ShareContent(PlatformType.Facebook, content);
        }

        static ShareContent GetMultiPlatformContent(bool showStep)
        {
            string sharedText;
            if (showStep)
                sharedText = "这款游戏好好玩啊！！！\n" + GetStepText() + "\n游戏下载链接：https://www.taptap.com/app/48466/review";
            else
                sharedText = "这款游戏好好玩啊！！！\n游戏下载链接：https://www.taptap.com/app/48466/review";
            // The base content is an image share; WeChat gets a plain-text share with the same
            // text instead.
            ShareContent content = GetContent(sharedText);

            ShareContent wechatContent = GetWechatContent(sharedText);
            content.SetShareContentCustomize(PlatformType.WeChat, wechatContent);
            return content;
        }

        /**
        *  分享操作回调
        */
        private void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
            Debug.LogFormat("reqID = {0}, state = {1}, type = {2}, result = {3}", reqID, state, type, result);

            if (state == ResponseState.Success)
            {
                TalkingData.CustomEvent("Share successfully");
                Debug.Log("share successfully - share result :" + MiniJSON.jsonEncode(result));
                int curDay = TimeShower.GetDay();
                // Example: with 100 stored, success on day 100 gives nothing, while day 101 stores
                // 101 and invokes onShareSuccess once; a smaller day never rewards.
                if (curDay > LastShareDay)
                {
                    LastShareDay = curDay;
                    onShareSuccess.Invoke();
                }
            }
            else if (state == ResponseState.Fail)
            {
                TalkingData.CustomEvent("Share fail");
                Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            }
            else if (state == ResponseState.Cancel)
            {
                TalkingData.CustomEvent("Share cancel");
                Debug.Log("cancel !");
            }
        }

        //for text in share text and in share chinese, papular game name
        public static string GetTitle()
        {
            return "发现好玩的游戏——滚动的法老";
        }

        //for text in share text and in share chinese, game performance
        public static string GetStepText()
        {
            // Level text from GetCurLevelString with a {0}-{1} pattern, then the step count, then
            // the stored time divided by 1000 to three decimals, so 12345 becomes 12.345.
            return $"第 {ClassicalModeOrder.GetCurLevelString("{0}-{1}")} 关我只用了 {UserData.GetPassStep(ClassicalModeOrder.CurLevel)} 步！{(UserData.GetPassTime(ClassicalModeOrder.CurLevel) / 1000f):0.000}秒！";
        }

        public static ShareContent GetWechatContent(string sharedText)
        {
            ShareContent newContent = new ShareContent();
            newContent.SetTitle(GetTitle());
            newContent.SetText(sharedText);
            // WeChat receives title and text only, with no image or link.
            newContent.SetShareType(ContentType.Text);
            return newContent;
        }

        public static ShareContent GetContent(string sharedText)
        {
            //img and text needed
            ShareContent content = new ShareContent();
            content.SetTitle(GetTitle());
            content.SetText(sharedText);
            content.SetTitleUrl(SharedURL);
            content.SetUrl(SharedURL);
            // The cross-platform form of the path ShowShareMenu passes to CaptureScreenshot, so
            // the image is the latest capture.
            content.SetImagePath(ImageSharedPath);
            content.SetShareType(ContentType.Image);
            return content;
        }
    }
}
