// Stand-in for ShareSDK for Unity (SDK not available here): requests are recorded and answered Success on the next frame.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    /// <summary>
    /// No request reaches a social platform, so Fail and Cancel are never answered. The data handed
    /// back is only what the call passed in or what the stub records itself.
    /// </summary>
    public enum PlatformType
    {
        SinaWeibo = 1,
        Facebook = 10,
        WeChat = 22,
        QQ = 24
    }

    public enum ResponseState
    {
        Success = 1,
        Fail = 2,
        Cancel = 3
    }

    public class ContentType
    {
        public const int Text = 1;
        public const int Image = 2;
        public const int Webpage = 4;
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;
        public EventHandler getFriendsHandler;
        public EventHandler followFriendHandler;

        private readonly Dictionary<PlatformType, Hashtable> authInfo = new Dictionary<PlatformType, Hashtable>();
        private bool ssoDisabled;
        private int lastRequest;

        /// <summary>
        /// The auth info is made up here: userID is this device's unique identifier and there is no
        /// platform token, unlike a real login.
        /// </summary>
        public int Authorize(PlatformType platform)
        {
            RecordAuth(platform);
            return Answer("Authorize", platform, new Hashtable(authInfo[platform]), () => authHandler);
        }

        public void CancelAuthorize(PlatformType platform)
        {
            authInfo.Remove(platform);
            Debug.Log("ShareSDK CancelAuthorize " + platform);
        }

        /// <summary>
        /// This answers with the recorded auth info again, not a platform user profile, and it
        /// leaves the platform counted as authorized.
        /// </summary>
        public int GetUserInfo(PlatformType platform)
        {
            RecordAuth(platform);
            return Answer("GetUserInfo", platform, new Hashtable(authInfo[platform]), () => showUserHandler);
        }

        // What Authorize or GetUserInfo recorded for the platform (empty if not authorized).
        public Hashtable GetAuthInfo(PlatformType platform)
        {
            Hashtable info;
            return authInfo.TryGetValue(platform, out info) ? new Hashtable(info) : new Hashtable();
        }

        public void DisableSSO(bool disable)
        {
            ssoDisabled = disable;
            Debug.Log("ShareSDK DisableSSO " + disable);
        }

        public int AddFriend(PlatformType platform, string account)
        {
            Hashtable data = new Hashtable();
            data["account"] = account;
            return Answer("AddFriend", platform, data, () => followFriendHandler);
        }

        /// <summary>
        /// The users list is always empty here, where the SDK would fill it with the platform's
        /// friends.
        /// </summary>
        public int GetFriendList(PlatformType platform, int count, int page)
        {
            Hashtable data = new Hashtable();
            data["count"] = count;
            data["page"] = page;
            data["users"] = new ArrayList();
            return Answer("GetFriendList", platform, data, () => getFriendsHandler);
        }

        public int ShareContent(PlatformType platform, ShareContent content)
        {
            return Answer("ShareContent", platform, content.GetShareParams(), () => shareHandler);
        }

        // The menu has no user here: the first listed platform is picked (WeChat when none is listed).
        public int ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            return Answer("ShowPlatformList", Pick(platforms), content.GetShareParams(), () => shareHandler);
        }

        public int ShowShareContentEditor(PlatformType platform, ShareContent content)
        {
            return Answer("ShowShareContentEditor", platform, content.GetShareParams(), () => shareHandler);
        }

        public int ShareWithContentName(PlatformType platform, string contentName, Hashtable customFields)
        {
            return Answer("ShareWithContentName", platform, Named(contentName, customFields), () => shareHandler);
        }

        public int ShowPlatformListWithContentName(string contentName, Hashtable customFields, PlatformType[] platforms, int x, int y)
        {
            return Answer("ShowPlatformListWithContentName", Pick(platforms), Named(contentName, customFields), () => shareHandler);
        }

        public int ShowShareContentEditorWithContentName(PlatformType platform, string contentName, Hashtable customFields)
        {
            return Answer("ShowShareContentEditorWithContentName", platform, Named(contentName, customFields), () => shareHandler);
        }

        private void RecordAuth(PlatformType platform)
        {
            Hashtable info = new Hashtable();
            info["platform"] = platform.ToString();
            info["userID"] = SystemInfo.deviceUniqueIdentifier;
            info["sso"] = !ssoDisabled;
            authInfo[platform] = info;
        }

        private static PlatformType Pick(PlatformType[] platforms)
        {
            return platforms != null && platforms.Length > 0 ? platforms[0] : PlatformType.WeChat;
        }

        private static Hashtable Named(string contentName, Hashtable customFields)
        {
            Hashtable data = customFields == null ? new Hashtable() : new Hashtable(customFields);
            data["contentName"] = contentName;
            return data;
        }

        // Logs the request and answers Success through the handler (read when answering) next frame.
        private int Answer(string request, PlatformType platform, Hashtable data, System.Func<EventHandler> handler)
        {
            int reqID = ++lastRequest;
            Debug.Log("ShareSDK " + request + " " + platform + " " + MiniJSON.jsonEncode(data));
            StartCoroutine(AnswerNextFrame(reqID, platform, data, handler));
            return reqID;
        }

        private IEnumerator AnswerNextFrame(int reqID, PlatformType platform, Hashtable data, System.Func<EventHandler> handler)
        {
            yield return null;
            EventHandler callback = handler();
            if (callback != null)
            {
                callback(reqID, ResponseState.Success, platform, data);
            }
        }
    }

    // The fields of a share, kept in a Hashtable under ShareSDK's key names.
    public class ShareContent
    {
        private readonly Hashtable shareParams = new Hashtable();

        public void SetTitle(string title)
        {
            shareParams["title"] = title;
        }

        public void SetText(string text)
        {
            shareParams["text"] = text;
        }

        public void SetTitleUrl(string url)
        {
            shareParams["titleUrl"] = url;
        }

        public void SetUrl(string url)
        {
            shareParams["url"] = url;
        }

        public void SetImagePath(string imagePath)
        {
            shareParams["imagePath"] = imagePath;
        }

        public void SetImageUrl(string imageUrl)
        {
            shareParams["imageUrl"] = imageUrl;
        }

        public void SetComment(string comment)
        {
            shareParams["comment"] = comment;
        }

        public void SetSite(string site)
        {
            shareParams["site"] = site;
        }

        public void SetSiteUrl(string siteUrl)
        {
            shareParams["siteUrl"] = siteUrl;
        }

        public void SetMusicUrl(string musicUrl)
        {
            shareParams["musicUrl"] = musicUrl;
        }

        public void SetShareType(int shareType)
        {
            shareParams["type"] = shareType;
        }

        public void SetShareContentCustomize(PlatformType platform, ShareContent content)
        {
            Hashtable customize = shareParams["customizeShareParams"] as Hashtable ?? new Hashtable();
            customize[((int)platform).ToString()] = content.GetShareParams();
            shareParams["customizeShareParams"] = customize;
        }

        internal Hashtable GetShareParams()
        {
            return new Hashtable(shareParams);
        }
    }

    public class MiniJSON
    {
        // Hashtables, dictionaries, lists, strings, numbers and bools as JSON text.
        public static string jsonEncode(object json)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(json);
        }
    }
}
