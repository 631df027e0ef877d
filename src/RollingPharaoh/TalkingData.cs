/*
 * Sends each gameplay and ad event to three analytics services at once: TalkingData Game
 * Analytics, Unity Analytics and Adjust. Most events are also logged to the Unity console. Login
 * lazily starts the TalkingData session with an account keyed by the device's unique identifier,
 * sets that identifier as the Unity Analytics user id, and starts Adjust. Each event method calls
 * Login, directly or through Account, before reporting, and Close ends the TalkingData session.
 * The CreateDic helpers build the parameter maps handed to Unity Analytics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using com.adjust.sdk;

namespace Dalrero.RollingPharaoh {
    public static class TalkingData {
        public const string AppID = "YOUR_TALKINGDATA_APP_ID";
        /// <summary>
        /// Stays null until Login runs, and also serves as the marker that the TalkingData session
        /// has started.
        /// </summary>
        private static TDGAAccount account = null;
        /// <summary>
        /// Set once Adjust has been started, so Adjust.start runs a single time per run of the app.
        /// </summary>
        private static bool isAdjustStart = false;

        public static TDGAAccount Account {
            get {
                // Reading Account starts the session on demand.
                if (account == null) {
                    Login();
                }
                return account;
            }
        }

        public static void Login() {
            // The TalkingData start and the Adjust start are guarded by separate flags, so each
            // happens at most once across repeated Login calls.
            if (account == null) {
                TalkingDataGA.OnStart(AppID, SDKConfig.ChannelID);
                account = TDGAAccount.SetAccount(SystemInfo.deviceUniqueIdentifier);

                Analytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
            }

            if (isAdjustStart == false) {
                // The device identifier doubles as the Adjust device token and is set before the
                // SDK starts.
                Adjust.setDeviceToken(SystemInfo.deviceUniqueIdentifier);
                Adjust.start(new AdjustConfig("YOUR_ADJUST_APP_TOKEN", AdjustEnvironment.Production));

                isAdjustStart = true;
            }
        }

        public static void UpdateProgress() {
            // Goes through Account to trigger login, then uses the field directly. The level sent
            // is the highest passed level from UserData.
            if (Account != null) {
                int level = UserData.Data.GetMaxPassLevel();
                account.SetLevel(level);
                Debug.LogFormat("SetLevel {0}", UserData.Data.GetMaxPassLevel());
                Analytics.CustomEvent("Level Up", CreateDic("Level", level));

                AdjustEvent adjustEvent = new AdjustEvent("xrgah3");
                Adjust.trackEvent(adjustEvent);
            }
        }

        public static void Reward(int cardNum, string cardType) {
            Login();
            // Recorded twice in TalkingData: as a virtual-currency reward of cardNum from source
            // "GetCard", and as an item purchase of cardNum cards at a price of 1, matching the
            // log line below.
            TDGAVirtualCurrency.OnReward(cardNum, "GetCard");
            TDGAItem.OnPurchase(cardType, cardNum, 1);
            Debug.LogFormat("Reward {0} {1} ￥{2}", cardType, cardNum, 1);
            Analytics.CustomEvent("Reward Card " + cardType);

            AdjustEvent adjustEvent = new AdjustEvent("yi9lsv");
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnSceneStart(int sceneIndex) {
            Login();
            // The scene index as a string is the mission id, so OnSceneFinish and OnSceneExit with
            // the same index complete or fail this mission.
            TDGAMission.OnBegin(sceneIndex.ToString());
            Debug.LogFormat("OnBegin Level {0}", sceneIndex);
            Analytics.CustomEvent(string.Format("Level {0} Begin", sceneIndex));
            Debug.Log("Analytics finish");

            AdjustEvent adjustEvent = new AdjustEvent("rmqufj");
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnSceneFinish(int sceneIndex) {
            Login();
            TDGAMission.OnCompleted(sceneIndex.ToString());
            // Finishing a scene also pushes the new max level through UpdateProgress, which sends
            // its own Adjust event.
            UpdateProgress();
            Debug.LogFormat("OnFinish Level {0}", sceneIndex);
            Analytics.CustomEvent(string.Format("Level {0} Finish", sceneIndex));

            AdjustEvent adjustEvent = new AdjustEvent("oxlcyc");
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnSceneExit(int sceneIndex, string failedCause) {
            Login();
            TDGAMission.OnFailed(sceneIndex.ToString(), failedCause);
            Debug.LogFormat("OnFail Level {0}", sceneIndex);
            Analytics.CustomEvent(string.Format("Level {0} Fail", sceneIndex), CreateDic("Fail Cause", failedCause));

            AdjustEvent adjustEvent = new AdjustEvent("gv7rxu");
            // Unlike the start and finish events, this one carries the failure cause as an Adjust
            // partner parameter.
            adjustEvent.addPartnerParameter("Fail Cause", failedCause);
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnOpenTreasure(int index, CardType cardType) {
            Login();
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("Type", cardType);
            dictionary.Add("Time", GetTime());
            // The treasure index becomes part of the TalkingData event name, so index 3 gives
            // "OnOpenTreasure3". Unity Analytics instead gets a single "Open Treasure" event with
            // the index as a parameter.
            TalkingDataGA.OnEvent("OnOpenTreasure" + index, dictionary);
            Debug.LogFormat("OnOpenTreasure {0}, {1}", cardType, index);
            Analytics.CustomEvent("Open Treasure", CreateDic(
                "Index", index, 
                "Card Type", cardType));

            AdjustEvent adjustEvent = new AdjustEvent("m178pf");
            // Adjust partner parameters take strings, so the card type and the date are passed as
            // text here.
            adjustEvent.addPartnerParameter("Type", cardType.ToString());
            adjustEvent.addPartnerParameter("Time", GetTime());
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnReceiveButtonClick(bool isAdDouble, CardType cardType) {
            Login();
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("IsAdDouble", isAdDouble);
            dictionary.Add("Time", GetTime());
            TalkingDataGA.OnEvent("OnReceive " + cardType.ToString(), dictionary);
            Debug.LogFormat("OnReceive {0}, AdDouble = {1}", cardType, isAdDouble);
            // The card type sits in the event name for TalkingData and Unity Analytics, and the
            // ad-double flag is the only parameter.
            Analytics.CustomEvent("OnReceive " + cardType.ToString(), CreateDic("Is Ad Double", isAdDouble));

            AdjustEvent adjustEvent = new AdjustEvent("m115rq");
            adjustEvent.addPartnerParameter("Is Ad Double", isAdDouble.ToString());
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnRefuseResurgence(int sceneIndex, int curStep, float passTime) {
            Login();
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("SceneIndex", sceneIndex.ToString());
            dictionary.Add("Step", curStep.ToString());
            // The pass time is truncated, not rounded: 12.9 seconds is sent as "12".
            dictionary.Add("Time", ((int)passTime).ToString());
            TalkingDataGA.OnEvent("Refuse Resurgence", dictionary);
            Debug.LogFormat("OnRefuse {0}, step = {1}", sceneIndex, curStep);
            Analytics.CustomEvent("Refuse Resurgence", CreateDic(
                "SceneIndex", sceneIndex, 
                "Step", curStep, 
                "Time", (int)passTime));

            AdjustEvent adjustEvent = new AdjustEvent("uusg09");
            adjustEvent.addPartnerParameter("SceneIndex", sceneIndex.ToString());
            adjustEvent.addPartnerParameter("Step", curStep.ToString());
            adjustEvent.addPartnerParameter("Time", ((int)passTime).ToString());
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnSeeAd(string cardType) {
            Login();
            // OnSeeAd, OnSeeAdSuccess and OnSeeAdFail share the mission name "See Ad " + cardType,
            // so a begin is paired with its completion or failure.
            TDGAMission.OnBegin("See Ad " + cardType);
            Debug.LogFormat("OnSeeAd {0}", cardType);
            Analytics.CustomEvent("See Ad " + cardType);

            AdjustEvent adjustEvent = new AdjustEvent("lyusy1");
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnSeeAdSuccess(string cardType) {
            Login();
            TDGAMission.OnCompleted("See Ad " + cardType);
            Debug.LogFormat("OnSeeAdSuccess {0}", cardType);
            Analytics.CustomEvent("See Ad Success " + cardType);

            AdjustEvent adjustEvent = new AdjustEvent("eh2xyj");
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnSeeAdFail(string cardType, string failedCause) {
            Login();
            TDGAMission.OnFailed("See Ad " + cardType, failedCause);
            Debug.LogFormat("OnSeeAdFail {0}", cardType);
            Analytics.CustomEvent("See Ad Fail " + cardType);

            AdjustEvent adjustEvent = new AdjustEvent("x49op3");
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnUseCard(string cardType, int cardNum = 1) {
            Login();
            // Records cardNum units of the item named by cardType as consumed in TalkingData.
            TDGAItem.OnUse(cardType, cardNum);
            Debug.LogFormat("OnUseCard {0}, {1}", cardType, cardNum);
            Analytics.CustomEvent("Use Card " + cardType);

            AdjustEvent adjustEvent = new AdjustEvent("7fz9jj");
            Adjust.trackEvent(adjustEvent);
        }

        public static void CustomEvent(string eventName) {
            Login();
            // The same string serves as the TalkingData and Unity Analytics event name and as the
            // Adjust event token.
            TalkingDataGA.OnEvent(eventName, null);
            Debug.LogFormat("Event: " + eventName);
            Analytics.CustomEvent(eventName);

            AdjustEvent adjustEvent = new AdjustEvent(eventName);
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnSwitchInputMode() {
            Login();
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("Time", GetTime());
            TalkingDataGA.OnEvent("Switch Input Mode", dictionary);
            Debug.LogFormat("OnSwitchInputMode");
            Analytics.CustomEvent("Switch Input Mode");

            AdjustEvent adjustEvent = new AdjustEvent("qp9cnq");
            Adjust.trackEvent(adjustEvent);
        }

        public static string GetTime() {
            // Uses the short date pattern of the current culture, so the text varies with the
            // device locale.
            return DateTime.Now.ToString("d");
        }

        public static Dictionary<string, object> CreateDic(string s0, object obj0) {
            return new Dictionary<string, object>() { { s0, obj0 } };
        }

        public static Dictionary<string, object> CreateDic(string s0, object obj0, string s1, object obj1) {
            return new Dictionary<string, object>() { { s0, obj0 }, { s1, obj1 } };
        }

        public static Dictionary<string, object> CreateDic(string s0, object obj0, string s1, object obj1, string s2, object obj2) {
            return new Dictionary<string, object>() { { s0, obj0 }, { s1, obj1 }, { s2, obj2 } };
        }

        /// <summary>
        /// Reads the arguments as key, value pairs. For ("a", 1, "b") there is one pair, so the
        /// trailing "b" is dropped. Null keys are skipped, and a repeated key throws from
        /// Dictionary.Add, as it also does in the fixed-size overloads.
        /// </summary>
        public static Dictionary<string, object> CreateDic(params object[] objs) {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            if (objs != null) {
                int pairCount = objs.Length / 2;
                for (int i = 0; i < pairCount; i++) {
                    var key = objs[i + i];
                    if (key != null) {
                        dictionary.Add(key.ToString(), objs[i + i + 1]);
                    }
                }
            }
            return dictionary;
        }

        public static void Close() {
            // Ends the TalkingData session only. The account field and the Adjust flag stay set,
            // so a later Login restarts neither.
            TalkingDataGA.OnEnd();
        }

        public static void OnPassLevel(string levelName, LevelPlayData data) {
            Login();

            // The same map feeds both TalkingData and Unity Analytics, while Adjust receives the
            // values as strings.
            Dictionary<string, object> dictionary = new Dictionary<string, object>(){
                {"deathTime",data.deathTime},
                {"totalTime",data.totalTime},
            };

            string eventName = "OnPassLevel_" + levelName;
            TalkingDataGA.OnEvent(eventName, dictionary);
            Analytics.CustomEvent(eventName, dictionary);

            AdjustEvent adjustEvent = new AdjustEvent("5iocbx");
            adjustEvent.addPartnerParameter("deathTime", data.deathTime.ToString());
            adjustEvent.addPartnerParameter("totalTime", data.totalTime.ToString());
            Adjust.trackEvent(adjustEvent);
        }

        public static void OnQA(string id, int answerIndex) {
            Login();

            // Maps each question id to its Adjust event token. An id not in this table throws
            // KeyNotFoundException after Login but before any event is sent.
            var qaIDs = new Dictionary<string, string>(){
                { "Same game", "74zoig"},
                { "Difficulty", "fcrd45"},
                { "Device", "hzew1h"},
                { "Routine", "xol28i"},
                { "Share", "9q9fm2"},
                { "Design", "7lxveb"},
                { "Value", "mc8lwq"},
            };
            string adjustId = qaIDs[id];

            Dictionary<string, object> dictionary = new Dictionary<string, object>(){
                {"answerIndex", answerIndex},
            };

            string eventName = "QA_" + id;
            TalkingDataGA.OnEvent(eventName, dictionary);
            Analytics.CustomEvent(eventName, dictionary);

            AdjustEvent adjustEvent = new AdjustEvent(adjustId);
            adjustEvent.addPartnerParameter("answerIndex", answerIndex.ToString());
            Adjust.trackEvent(adjustEvent);
        }
    }
}
