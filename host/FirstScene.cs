// Builder of the First scene: the launch page. SynchronizeDataNB asks the game server whether it
// holds data for this device; after the splash a timed event calls FirstPage.CheckCanSignIn, which
// routes to Select or Game. The launch is counted, and analytics, music, the frame rate and the
// error log start here.
using Albevo.Net;
using Dalrero.Generic;
using Dalrero.RollingPharaoh;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildFirst()
        {
            GameObject pageObj = Build.Obj("FirstPage");
            FirstPage page = Build.Add<FirstPage>(pageObj);
            Build.Add<SynchronizeDataNB>(pageObj);
            var splash = new TimeEvents.TimeEventItem { enable = true, triggerTime = 1f, onTrigger = EventOf(page.CheckCanSignIn) };
            Build.Add<TimeEvents>(pageObj, "eventList", new List<TimeEvents.TimeEventItem> { splash });

            Build.Add<UserGameStatus>(Build.Obj("UserGameStatus"), "isMainScene", false);
            Build.Add<TalkingDataScript>(Build.Obj("TalkingData"));
            GameObject bgm = Build.Obj("BGM");
            Build.Add<AudioSource>(bgm);
            Build.Add<BGMManager>(bgm);
            Build.Add<FPSManager>(Build.Obj("FPSManager"), "targetFPS", 60);
            Build.Add<QLog>(Build.Obj("QLog"));
        }
    }
}
