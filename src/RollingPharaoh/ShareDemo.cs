/*
 * Test screen for the ShareSDK component on the same GameObject. Start registers five result
 * callbacks, and OnGUI draws a grid of buttons, each calling one SDK operation such as authorize,
 * share menu, content editor, direct share, friend list, auth info or content-name sharing. Most
 * buttons only start a request: results arrive later through the handlers, which print success
 * data as JSON, the stack and msg entries on failure, or a cancel notice. Only Show Share Menu
 * uses game data, capturing a screenshot and taking its text from GameController; the other
 * buttons send fixed sample content.
 */
using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;

namespace Dalrero.RollingPharaoh
{
    public class ShareDemo : MonoBehaviour
    {

        /// <summary>
        /// Assigned to GUI.skin at the start of every OnGUI call; OnGUI also overwrites its button
        /// font size.
        /// </summary>
        public GUISkin demoSkin;

        /// <summary>
        /// Public so it shows in the Inspector, but Start always replaces it with the ShareSDK
        /// found on this GameObject.
        /// </summary>
        public ShareSDK ssdk;

        // Use this for initialization
        void Start()
        {
            // GetComponent returns null when no ShareSDK sits on this GameObject, and the
            // assignments below need it present.
            ssdk = this.gameObject.GetComponent<ShareSDK>();

            // Each SDK operation reports through the matching handler set here; the buttons
            // themselves print nothing about results.
            ssdk.authHandler = OnAuthResultHandler;
            ssdk.shareHandler = OnShareResultHandler;
            ssdk.showUserHandler = OnGetUserInfoResultHandler;
            ssdk.getFriendsHandler = OnGetFriendsResultHandler;
            ssdk.followFriendHandler = OnFollowFriendResultHandler;
        }

        void OnGUI()
        {
            // OnGUI can run several times per frame, so the whole layout is rebuilt from the top
            // on every call.
            GUI.skin = demoSkin;
            float scale = 1;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Only on iPhone is the layout scaled to a 320-wide reference: a 640-pixel screen
                // gives scale 2, doubling every size below.
                scale = Screen.width / 320f;
            }
            // At scale 1 on a 1080-wide screen: left column x = (1080 - 20) / 2 - 500 = 30, right
            // column x = 530 + 20 = 550, leaving a 20-wide gap at the center.
            float buttonWidth = 500 * scale;
            float buttonHeight = 100 * scale;
            // singleOffset also serves as the running y position; each row adds buttonHeight plus
            // 20 * scale, 120 at scale 1.
            float singleOffset = 20 * scale;
            float doubleOffset = 20 * scale;
            // This writes into the button style of demoSkin itself, so the size stays set after
            // this call.
            GUI.skin.button.fontSize = System.Convert.ToInt32(40 * scale);
            //Authorize 
            if (GUI.Button(new Rect((Screen.width - doubleOffset) / 2 - buttonWidth, singleOffset, buttonWidth, buttonHeight), "Authorize"))
            {
                // Logs whether the ShareSDK reference is missing before the call that needs it.
                print(ssdk == null);
                // The outcome comes back through OnAuthResultHandler.
                ssdk.Authorize(PlatformType.QQ); //授权
            }
            //获取用户信息
            if (GUI.Button(new Rect((Screen.width - doubleOffset) / 2 + doubleOffset, singleOffset, buttonWidth, buttonHeight), "Get User Info"))
            {
                // The outcome comes back through OnGetUserInfoResultHandler.
                ssdk.GetUserInfo(PlatformType.SinaWeibo); //新浪微博
            }
            singleOffset += buttonHeight + 20 * scale;
            //分享 showmenu 分享菜单
            if (GUI.Button(new Rect((Screen.width - doubleOffset) / 2 - buttonWidth, singleOffset, buttonWidth, buttonHeight), "Show Share Menu"))
            {
                // The screenshot is written to the cross-platform path, and that same path becomes
                // the shared image, so the menu shares the current screen.
                string path = Albevo.DataSaver.GetCrossPlatformPath("Data/ShareImg.jpg");
                ScreenCapture.CaptureScreenshot(path);
                ShareContent content = new ShareContent();
                //图片的路径
                content.SetImagePath(path);
                content.SetTitle("滚动的法老");
                // Text is filled from the current map name and the step count GameController
                // reports.
                content.SetText($"第{GameController.MapName}关我只用了 {GameController.GetPassStep()} 步！");
                content.SetTitleUrl("https://www.taptap.com/app/48466/review");
                content.SetUrl("https://www.taptap.com/app/48466/review");
                content.SetComment("我厉不厉害？！");
                content.SetShareType(ContentType.Image);
                // Opens the platform menu; the share outcome arrives in OnShareResultHandler.
                ssdk.ShowPlatformList(null, content, 100, 100);
            }
            if (GUI.Button(new Rect((Screen.width - doubleOffset) / 2 + doubleOffset, singleOffset, buttonWidth, buttonHeight), "Show Share View"))
            {

                ShareContent content = new ShareContent();
                content.SetText("this is a test string.");
                content.SetImageUrl("http://ww3.sinaimg.cn/mw690/be159dedgw1evgxdt9h3fj218g0xctod.jpg");
                content.SetTitle("test title");
                content.SetTitleUrl("http://www.mob.com");
                content.SetSite("Mob-ShareSDK");
                content.SetSiteUrl("http://www.mob.com");
                content.SetUrl("http://www.mob.com");
                content.SetComment("test description");
                content.SetMusicUrl("http://mp3.mwap8.com/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3");
                content.SetShareType(ContentType.Image);

                // Opens the SDK's content editor for SinaWeibo with fixed sample content.
                ssdk.ShowShareContentEditor(PlatformType.SinaWeibo, content);
            }
            
            singleOffset += buttonHeight + 20 * scale;

            //分享 Image path can be png type ,
            if (GUI.Button(new Rect((Screen.width - doubleOffset) / 2 - buttonWidth, singleOffset, buttonWidth, buttonHeight), "Share Content"))
            {
                ShareContent content = new ShareContent();
                content.SetText("this is a test string.");
                content.SetImageUrl("http://ww3.sinaimg.cn/mw690/be159dedgw1evgxdt9h3fj218g0xctod.jpg");
                content.SetTitle("test title");
                content.SetUrl("http://qjsj.youzu.com/jycs/");
                content.SetShareType(ContentType.Webpage);
                // Shares straight to WeChat as a web page, with no menu or editor.
                ssdk.ShareContent(PlatformType.WeChat, content);
            }

            //Get Friends
            if (GUI.Button(new Rect((Screen.width - doubleOffset) / 2 + doubleOffset, singleOffset, buttonWidth, buttonHeight), "Get Friends SinaWeibo "))
            {
                print("Click Btn Of Get Friends SinaWeibo");
                // The list comes back through OnGetFriendsResultHandler.
                ssdk.GetFriendList(PlatformType.SinaWeibo, 15, 0);
            }
            singleOffset += buttonHeight + 20 * scale;
            //Get Token 
            if (GUI.Button(new Rect((Screen.width - doubleOffset) / 2 - buttonWidth, singleOffset, buttonWidth, buttonHeight), "Get Token SinaWeibo "))
            {
                // GetAuthInfo returns its table directly, so it is printed here rather than in a
                // handler.
                Hashtable b = ssdk.GetAuthInfo(PlatformType.SinaWeibo);
                print("share result :");
                print(MiniJSON.jsonEncode(b));
            }

            //Close SSO 
            if (GUI.Button(new Rect((Screen.width - doubleOffset) / 2 + doubleOffset, singleOffset, buttonWidth, buttonHeight), "Close SSO Auth"))
            {
                // No handler is registered for this, so nothing is printed.
                ssdk.DisableSSO(true);
            }
            singleOffset += buttonHeight + 20 * scale;
            //RemoveAuthorize 
            if (GUI.Button(new Rect((Screen.width - doubleOffset) / 2 - buttonWidth, singleOffset, buttonWidth, buttonHeight), "Remove Authorize "))
            {
                // Removes SinaWeibo authorization; no handler reports it.
                ssdk.CancelAuthorize(PlatformType.SinaWeibo);
            }
            //Add Friend
            if (GUI.Button(new Rect((Screen.width - doubleOffset) / 2 + doubleOffset, singleOffset, buttonWidth, buttonHeight), "Add Friend "))
            {
                ssdk.AddFriend(PlatformType.SinaWeibo, "3189087725");
            }
            singleOffset += buttonHeight + 20 * scale;

            //分享单个平台
            if (GUI.Button(new Rect((Screen.width - buttonWidth) / 2, singleOffset, buttonWidth, buttonHeight), "ShareWithContentName"))
            {
                // From here on, buttons sit alone and centered at (Screen.width - buttonWidth) /
                // 2, which is x = 290 at scale 1 on a 1080-wide screen.
                Hashtable options = new Hashtable();
                options["imgUrl"] = "http://ww1.sinaimg.cn/mw690/006dJESWgw1f6iyb8bzraj31kw0v67a2.jpg";
                // Shares by the content name ShareSDK, passing an image address through the
                // options table under imgUrl.
                ssdk.ShareWithContentName(PlatformType.SinaWeibo, "ShareSDK", options);

            }
            // Widened by 80 * scale for the last two buttons: 580 at scale 1, centered at x = 250
            // on a 1080-wide screen.
            buttonWidth += 80 * scale;
            //分享菜单 showmenu 图片可为icon路径或网络路径
            singleOffset += buttonHeight + 20 * scale;
            if (GUI.Button(new Rect((Screen.width - buttonWidth) / 2, singleOffset, buttonWidth, buttonHeight), "ShowShareMenuWithContentName"))
            {
                Hashtable options = new Hashtable();
                options["imgUrl"] = "http://ww1.sinaimg.cn/mw690/006dJESWgw1f6iyb8bzraj31kw0v67a2.jpg";//图片的路径
                ssdk.ShowPlatformListWithContentName("ShareSDK", options, null, 100, 100);

            }

            singleOffset += buttonHeight + 20 * scale;
            if (GUI.Button(new Rect((Screen.width - buttonWidth) / 2, singleOffset, buttonWidth, buttonHeight), "ShowShareViewWithContentName"))
            {
                Hashtable options = new Hashtable();
                options["imgUrl"] = "http://ww1.sinaimg.cn/mw690/006dJESWgw1f6iyb8bzraj31kw0v67a2.jpg";//图片的路径
                ssdk.ShowShareContentEditorWithContentName(PlatformType.SinaWeibo, "ShareSDK", options);

            }
        }

        /**
        * 授权的回调事件
        */
        private void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {

            // All five handlers branch on Success, Fail or Cancel; only Fail reads the stack and
            // msg entries of the result table, and reqID is never used.
            if (state == ResponseState.Success)
            {
                print("authorize success !" + "Platform :" + type);

            }
            else if (state == ResponseState.Fail)
            {

                print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            }
            else if (state == ResponseState.Cancel)
            {
                print("cancel !");

            }

        }
        /**
        * 获取用户信息的回调事件
        */
        private void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {

            // Besides the user info, this also prints the current SinaWeibo auth info, whichever
            // platform the reply came from.
            if (state == ResponseState.Success)
            {
                print("get user info result :");
                print(MiniJSON.jsonEncode(result));
                print("Get userInfo success !" + "Platform :" + type);
                print("GetAuthInfo" + MiniJSON.jsonEncode(ssdk.GetAuthInfo(PlatformType.SinaWeibo)));
            }
            else if (state == ResponseState.Fail)
            {
                print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            }
            else if (state == ResponseState.Cancel)
            {
                print("cancel !");
            }

        }
        /**
        *  分享操作回调
        */
        private void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {

            if (state == ResponseState.Success)
            {
                // On success the whole result table is printed as JSON.
                print("share successfully - share result :");
                print(MiniJSON.jsonEncode(result));
            }
            else if (state == ResponseState.Fail)
            {
                print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            }
            else if (state == ResponseState.Cancel)
            {
                print("cancel !");

            }
        }
        /**
        * 获取好友列表操作回调
        */
        private void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
            if (state == ResponseState.Success)
            {
                // On success the friend list table is printed as JSON.
                print("get friend list result :");
                print(MiniJSON.jsonEncode(result));
            }
            else if (state == ResponseState.Fail)
            {
                print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            }
            else if (state == ResponseState.Cancel)
            {
                print("cancel !");
            }

        }

        /**
        *  关注用户操作回调
        */
        void OnFollowFriendResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
            if (state == ResponseState.Success)
            {
                // Success prints only a fixed line; the result table is read only on failure.
                print("Follow friend successfully !");

            }
            else if (state == ResponseState.Fail)
            {
                print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            }
            else if (state == ResponseState.Cancel)
            {
                print("cancel !");

            }
        }

    }
}
