// J24-J26: menus and the back key, timers and events, input widgets and views, driven in the
// scenes as a player does; then the rules they rest on.
using Albevo;
using Dalrero.RollingPharaoh;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Tests
{
    public class UiTests : EngineTest
    {
        static GameObject Find(string name)
        {
            return EngineHost.Find(name);
        }

        [Fact]
        public void J24_MenusPopOpenBlurAndCloseOnEscape()
        {
            Play(1);
            // The first Escape opens the game menu and the second, half a second later, starts
            // closing it, so the scale check below catches it part-way through its tween, strictly
            // between 0.01 and 0.99.
            Do("key Escape", "wait 0.5", "key Escape");
            GameObject menu = Find("GameMenu");
            Assert.InRange(menu.transform.localScale.x, 0.01f, 0.99f);
            menu.SendMessage("Draw", null);
            Wait(5.5f);
            Assert.Equal(1f, menu.transform.localScale.x, 3);
            // Expects one curve file for each Ease value from zero through INTERNAL_Custom, hence
            // the plus one.
            Assert.Equal((int)Ease.INTERNAL_Custom + 1, Directory.GetFiles(Path.Combine(DataPath, "Data/EaseCurve")).Length);
            Assert.True(Find("Main Camera").GetComponent<Blur>().enabled);
            Assert.NotNull(Find("Shade"));
            Assert.Null(Find("Menu"));

            Do("click Help", "key Escape");
            Assert.NotNull(Find("HelpMenu"));
            Wait(0.5f);
            Assert.Null(Find("HelpMenu"));
            Assert.NotNull(Find("Menu"));
            Assert.False(Find("Main Camera").GetComponent<Blur>().enabled);

            // The fade canvas should exist 0.1 seconds in and be gone by 0.6 seconds, after the
            // 0.5-second fade has ended.
            GlobalFadeEffect.FadeScreen(1f, 0f, 0.5f);
            Wait(0.1f);
            Assert.NotNull(Find("GlobalFadeCanvas(Clone)"));
            Wait(0.5f);
            Assert.Null(Find("GlobalFadeCanvas(Clone)"));
        }

        [Fact]
        public void J24_QuitMenuOnTheBackKeyAndItsButtons()
        {
            Load("Select");
            // The first Escape closes the leaderboard, and the next two are expected to bring up
            // the quit menu with its title.
            Do("click Leaderboard", "wait 0.5", "key Escape", "wait 0.5");
            Assert.False(Active("LeaderboardClose"));
            Do("key Escape", "wait 0.5", "key Escape");
            Assert.Equal("Quit the game?", TextOf("QuitTitle"));
            Do("click Review", "click QuitYes");
            // The Review and QuitYes buttons are checked only through the entries they leave in
            // Log: one starting with Application.OpenURL, and one equal to Application.Quit.
            Assert.Contains(Log, l => l.StartsWith("Application.OpenURL"));
            Assert.Contains("Application.Quit", Log);
        }

        [Fact]
        public void J25_TutorialIdleTipRedPointAndDeathCountdown()
        {
            Play(1);
            Assert.NotNull(Find("TutorialRoll"));
            Assert.Null(Find("TutorialGoal"));
            // Tutorial tips follow fixed times. The goal tip shows at 3 seconds, the tutorial is
            // gone at 6, and the idle tip has appeared by 15. Any touch removes the idle tip.
            Wait(3f);
            Assert.NotNull(Find("TutorialGoal"));
            Wait(3f);
            Assert.Null(Find("Tutorial"));
            Wait(9f);
            Assert.Equal("Stuck? Try a hint", TextOf("IdleTip"));
            Do("touch 500 500");
            Assert.Null(Find("IdleTip"));

            Assert.Null(Find("PassTime"));
            // These four swipes are expected to finish level 1, so replaying it shows the pass
            // time, which was absent on the first run.
            Do("swipe up", "swipe right", "swipe right", "swipe down");
            Play(1);
            Assert.StartsWith("Time ", TextOf("PassTimeText"));
            Do("click Hint");
            // The hint red point must stay gone after a replay, not only until the scene reloads.
            Assert.Null(Find("HintRedPoint"));
            Play(1);
            Assert.Null(Find("HintRedPoint"));

            Do("swipe left", "swipe left");
            Wait(2f);
            // The countdown drops by one each second. If it reads 5, it reads 4 a second later,
            // and after 5 more seconds the die menu has closed and the roll step is reset to "0".
            int count = int.Parse(TextOf("DieCountdown"));
            Wait(1f);
            Assert.Equal((count - 1).ToString(), TextOf("DieCountdown"));
            Wait(count);
            Assert.Null(Find("DieMenu"));
            Assert.Equal("0", TextOf("RollStep"));
        }

        [Fact]
        public void J26_LongPressPagingLevelViewSplitTagAndMusic()
        {
            // The scene is loaded twice, and exactly one BGMManager is still expected once the
            // game scene is up.
            Load("First");
            Load("First");
            // Pins the mapping from CurLevel 7 to the title "II  -  2".
            ClassicalModeOrder.CurLevel = 7;
            Load("Game");
            Assert.Equal("II  -  2", TextOf("LevelTitle"));
            Assert.Single(UnityEngine.Object.FindObjectsOfType<BGMManager>());
            Assert.Equal(60, Application.targetFrameRate);
            Wait(1.5f);

            Do("hold Right 0.5");
            Wait(1.5f);
            Assert.Equal(PlayerStatus.Split, PlayerController.Active.status);
            Assert.Equal("2", TextOf("RollStep"));
            Transform tag = Find("SplitTag").transform;
            Vector3 half = PlayerController.Active.transform.position;
            // Only x and z are compared, so the tag may sit at another height over the active
            // half.
            Assert.Equal((half.x, half.z), (tag.position.x, tag.position.z));
            Do("click Switch");
            Assert.NotEqual(half, PlayerController.Active.transform.position);
            Assert.Equal(PlayerController.Active.transform.position.x, tag.position.x);

            Do("key Escape", "wait 0.5", "key Escape", "click Help");
            Assert.Null(Find("PreLabel"));
            Do("click NextPage", "wait 0.5", "click NextPage", "wait 0.5");
            Assert.Null(Find("NextLabel"));
            Assert.NotNull(Find("PreLabel"));
            Assert.Equal(-1840f, ((RectTransform)Find("Pages").transform).anchoredPosition.x, 3);
        }

        [Fact]
        public void EscapeClosesTheTopOfTheStackFirst()
        {
            Load("Select");
            Assert.NotNull(Find("CardBoxMenu"));
            Do("key Escape", "wait 0.5");
            Assert.Null(Find("CardBoxMenu"));
            Assert.Null(Find("QuitMenu"));
            Do("click OpenStore", "key Escape", "wait 0.5");
            Assert.Null(Find("StoreMenu"));
            Assert.Null(Find("QuitMenu"));
            Do("key Escape", "wait 0.5");
            Assert.NotNull(Find("QuitMenu"));
            Do("click OpenSkins", "key Escape", "wait 0.5");
            Assert.Null(Find("SkinMenu"));
            Assert.NotNull(Find("QuitMenu"));
            Do("key Escape", "wait 0.5");
            Assert.Null(Find("QuitMenu"));
        }

        [Fact]
        public void ControllersOfOneGroupKeepOneActiveAndTheCounterCountsRequests()
        {
            Play(1);
            Do("key Escape", "wait 0.5", "key Escape", "wait 0.5", "click Help");
            Assert.Null(Find("GameMenu"));
            Assert.NotNull(Find("HelpMenu"));

            Do("key Escape", "wait 0.5");
            UIActiveCounter counter = Find("Menu").GetComponent<UIActiveCounter>();
            // The counter's expectations add up as a running sum. Two hides and one show leave -1,
            // so the menu stays hidden. The next show reaches 0 and the menu appears. One more
            // show and one more hide return to 0, so the menu stays visible.
            counter.SetActive(false);
            counter.SetActive(false);
            counter.SetActive(true);
            Assert.Null(Find("Menu"));
            counter.SetActive(true);
            Assert.NotNull(Find("Menu"));
            counter.SetActive(true);
            counter.SetActive(false);
            Assert.NotNull(Find("Menu"));
        }

        [Fact]
        public void TimeEventsAndTheLevelEventFireOnce()
        {
            Play(1);
            Wait(3f);
            GameObject goal = Find("TutorialGoal");
            // The goal is hidden by hand. Two seconds later it must still be hidden, so its timed
            // event does not fire again. After a replay no Tutorial reappears.
            goal.SetActive(false);
            Wait(2f);
            Assert.False(goal.activeSelf);
            Play(1);
            Assert.Null(Find("Tutorial"));
        }
    }
}
