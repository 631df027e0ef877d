// J12, J16-J22: sharing, the QA survey, guide pages, languages, sensitive words, colour themes,
// analytics and the error log, driven through the scenes; then the rules they rest on.
using Albevo;
using Dalrero.Generic;
using Dalrero.RollingPharaoh;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PresentationTests : EngineTest
    {
        // The level and the language are statics that outlive scenes: leave them as a fresh start finds them.
        public override void Dispose()
        {
            // Both statics are reset before base.Dispose runs.
            ClassicalModeOrder.CurLevel = 1;
            LanguageManager.ShowChinese();
            base.Dispose();
        }

        /// <summary>
        /// Looks the object up by name and takes its component of type T. EngineHost.Find returns
        /// null for a missing object, so Get then throws instead of returning null; tests that
        /// expect absence call Find directly.
        /// </summary>
        static T Get<T>(string name) where T : Component
        {
            return EngineHost.Find(name).GetComponent<T>();
        }

        [Fact]
        public void J12_ShareTakesScreenshotAndRewardsFirstShareOfTheDayOnce()
        {
            Load("Game");
            // The card count is read before sharing so that the reward can be checked as a
            // difference rather than as an absolute number.
            int cards = HintManager.Instance.CardNum;
            Do("click Share", "wait 0.5");
            // The first share writes its screenshot under DataPath as Data/ShareImg.png, and the
            // logged WeChat platform list must name that same file.
            Assert.True(File.Exists(Path.Combine(DataPath, "Data/ShareImg.png")));
            Assert.Contains(Log, line => line.StartsWith("ShareSDK ShowPlatformList WeChat") && line.Contains("ShareImg.png"));
            Assert.Contains("Event: Share successfully", Log);
            Assert.Equal(cards + 1, HintManager.Instance.CardNum);
            // A second share on the same day logs a second success event, two in all, but the
            // count stays at cards + 1: only the day's first share pays a card.
            Do("click Share", "wait 0.5");
            Assert.Equal(2, Log.Count(line => line == "Event: Share successfully"));
            Assert.Equal(cards + 1, HintManager.Instance.CardNum);

            // ShareDemo's immediate-mode buttons.
            Do("click Authorize", "click Close SSO Auth");
            Assert.Contains("authorize success !Platform :QQ", Log);
            Assert.Contains("ShareSDK DisableSSO True", Log);
        }

        [Fact]
        public void J16_QuestionOfTheLevelIsShownAnsweredAndThanked()
        {
            Load("Game");
            Do("click QAButton", "wait 0.5");
            // Level 1's question has three answers, indices 0 to 2, so QAAnswer3 is never created.
            Assert.Equal("你通常在什么时候玩游戏？", TextOf("QAQuestion"));
            Assert.Equal("睡前", TextOf("QAAnswerText2"));
            Assert.Null(EngineHost.Find("QAAnswer3"));
            Do("click QAAnswer1");
            // The chosen index reaches TalkingData as the answerIndex of a QA_Routine event, and
            // the question text turns into the thank-you line.
            Assert.Contains("TalkingData OnEvent QA_Routine {answerIndex=1}", Log);
            Assert.Equal("感谢您的反馈！", TextOf("QAQuestion"));
            // Closing after the only question removes both the menu and the button that opens it.
            Do("click QAClose", "wait 0.5");
            Assert.Null(EngineHost.Find("QAMenu"));
            Assert.Null(EngineHost.Find("QAButton"));
        }

        [Fact]
        public void SkippedQuestionStaysQueuedIntoTheNextLevelAndAnsweredOnesDoNotReturn()
        {
            // Level 1 is loaded but its question is never opened, so it is still unanswered when
            // level 2 loads.
            Load("Game");
            ClassicalModeOrder.CurLevel = 2;
            Load("Game");
            Do("click QAButton", "wait 0.5");
            // The skipped Routine question is asked first, and level 2's Difficulty question
            // follows after one answer.
            Assert.Equal("你通常在什么时候玩游戏？", TextOf("QAQuestion"));
            Do("click QAAnswer0");
            Assert.Contains("TalkingData OnEvent QA_Routine {answerIndex=0}", Log);
            Assert.Equal("前两关难吗？", TextOf("QAQuestion"));
            Do("click QAAnswer2");
            Assert.Equal("感谢您的反馈！", TextOf("QAQuestion"));
            // Answers are saved as a JSON map from question name to answer index, here Routine 0
            // and Difficulty 2. With both recorded, the next load has nothing to ask and shows no
            // button.
            Assert.Equal("{\"Routine\":0,\"Difficulty\":2}", PlayerPrefs.GetString("QAUIManager_HasAnswer"));
            Load("Game");
            Assert.Null(EngineHost.Find("QAButton"));
        }

        [Fact]
        public void J17_GuidePagesOfNewDeviceTypesAreShownOnceWithPaging()
        {
            Load("Game");
            // Level 1's first page holds two tips. GuideClose appears only on the last page and
            // GuideNext disappears there, so this guide has two pages.
            Assert.NotNull(EngineHost.Find("NormalGuide"));
            Assert.NotNull(EngineHost.Find("VictoryGuide"));
            Assert.Null(EngineHost.Find("GuideClose"));
            Do("click GuideNext", "wait 0.5");
            Assert.Null(EngineHost.Find("GuideNext"));
            Assert.NotNull(EngineHost.Find("GuidePrevious"));
            Do("click GuideClose", "wait 0.5");
            Assert.Null(EngineHost.Find("GuidePage"));

            // Level 2 adds fragile tiles; the general tip comes once the goal was explained.
            ClassicalModeOrder.CurLevel = 2;
            Load("Game");
            Assert.NotNull(EngineHost.Find("FallGuide"));
            Assert.NotNull(EngineHost.Find("NoneGuide"));
            Assert.Null(EngineHost.Find("NormalGuide"));
            // Escape closes the guide without opening the game menu in its place.
            Do("key Escape", "wait 0.5");
            Assert.False(Active("GuidePage") || Active("GameMenu"));
            // Pages already seen are not shown again on a later load of the same level.
            Load("Game");
            Assert.Null(EngineHost.Find("GuidePage"));
            Assert.DoesNotContain(Log, line => line.StartsWith("[Exception]"));
        }

        [Fact]
        public void J18_LanguageChangeReappliesTextsImagesAndObjects()
        {
            Load("Game");
            // The same Text instance is kept across the switch, so the asserts after it prove the
            // text was rewritten in place rather than replaced by a new object.
            Text guide = Get<Text>("NormalGuide");
            Assert.Equal("在地砖上滚动石块", guide.text);
            Assert.Equal("Share_zh", Get<Image>("Share").sprite.name);
            Do("click GuideNext", "wait 0.5");
            Assert.Equal("Close_zh", Get<Image>("GuideClose").sprite.name);
            // The switch changes more than words. The guide gets font size 32 and yellow, Share
            // gets its _en sprite and a 200 by 80 size, and GuideTitleEN replaces GuideTitleCN.
            Do("click LanguageEnglish");
            Assert.Equal("Roll the stone over the tiles.", guide.text);
            Assert.Equal(32, guide.fontSize);
            Assert.Equal(Color.yellow, guide.color);
            Assert.Equal("Share_en", Get<Image>("Share").sprite.name);
            Assert.Equal(new Vector2(200, 80), ((RectTransform)Get<Image>("Share").transform).sizeDelta);
            Assert.Equal("Close_en", Get<Image>("GuideClose").sprite.name);
            Assert.NotNull(EngineHost.Find("GuideTitleEN"));
            Assert.Null(EngineHost.Find("GuideTitleCN"));
            Assert.Equal("Switched to English", TextOf("LanguageNote"));

            // A menu opened later wakes in the current language.
            Do("click QAButton", "wait 0.5");
            Assert.Equal("Survey", TextOf("QATitle"));
            // Switching back restores the Chinese title in the open menu and the guide's white
            // colour.
            Do("click LanguageChinese");
            Assert.Equal("问卷", TextOf("QATitle"));
            Assert.Equal(Color.white, guide.color);
            Assert.Equal("已切换到中文", TextOf("LanguageNote"));
        }

        [Fact]
        public void J19_PathFieldMasksBannedWords()
        {
            Load("Editor");
            // 'ass' is masked as a whole word, with three stars for three letters.
            Do("type Path my ass level");
            Assert.Equal("my *** level", Get<InputField>("Path").text);
            // 'class' contains 'ass' but is an ASCII word of its own, so it stays. The non-ASCII
            // word is masked wherever it appears, with one star per character.
            Do("type Path class 笨蛋");
            Assert.Equal("class **", Get<InputField>("Path").text);
        }

        [Theory]
        [InlineData("ass", "***")]
        [InlineData("ass!", "***!")]
        [InlineData("class", null)]
        [InlineData("asset", "asset")]
        [InlineData("abc d", "*** d")]
        [InlineData("x笨蛋y", "x**y")]
        [InlineData("a笨", null)]
        public void MatcherMasksWholeAsciiWordsAndAnyNonAsciiWord(string text, string masked)
        {
            // The list is comma-separated. 'ab' and 'abc' overlap, and 'abc d' becomes '*** d', so
            // the longer match wins at a word start.
            var words = new SensitiveWords("ass,ab,abc,笨蛋", ',');
            // Null and an unchanged string are different outcomes here: 'class' and 'a笨' give
            // null, while 'asset' comes back as itself. 'x笨蛋y' masks only the two characters
            // between x and y.
            Assert.Equal(masked, words.ReplaceText(text, "*"));
        }

        [Fact]
        public void LongerTagRepeatsOverTheMaskedCharacters()
        {
            // A two-character tag over four masked characters is written twice, giving 'xyxy'
            // before the kept '!'.
            Assert.Equal("xyxy!", new SensitiveWords("shit", ',').ReplaceText("shit!", "xy"));
        }

        [Fact]
        public void J20_ColoursFollowStageOfLastLevelAndNextColorCycles()
        {
            // Level 6 is set before loading so that the colour stage comes from it, and it selects
            // colour index 1.
            ClassicalModeOrder.CurLevel = 6;
            Load("Game");
            Material cube = Resources.Load<Material>("Materials/Cube");
            Assert.Equal(1, ColorManager.CurColorIndex);
            Assert.Equal(new Color(0.5f, 0.8f, 0.9f, 1), cube.GetColor("_Color"));
            Assert.Equal(Color.yellow, Get<Image>("NextColor").color);
            ParticleSystem dust = Get<ParticleSystem>("Dust");
            Assert.Equal(Color.yellow, dust.main.startColor.color);
            // The dust's start size must equal SceneMap.RootScale to four decimal places.
            Assert.Equal(SceneMap.RootScale, dust.main.startSize.constant, 4);
            Assert.NotNull(Get<ParticleSystem>("Sparkle").colorOverLifetime.color.gradientMax);

            // Two clicks move the index from 1 to 3, and a third wraps it to 0, so NextColor
            // cycles through four colours.
            Do("click NextColor", "click NextColor");
            Assert.Equal(3, ColorManager.CurColorIndex);
            Assert.Equal(new Color(0.9f, 0.5f, 0.6f, 1), cube.GetColor("_Color"));
            Do("click NextColor");
            Assert.Equal(0, ColorManager.CurColorIndex);
            // Index 0 also retints the Victory material through its _TintColor property, not only
            // the cube's _Color.
            Assert.Equal(new Color(1, 0.6f, 0, 1), Resources.Load<Material>("Materials/Victory").GetColor("_TintColor"));
        }

        [Fact]
        public void J21_SessionStartsInFirstSceneAndLevelReportsReachAllThree()
        {
            Load("First");
            Wait(2);
            // After two seconds First has handed over to the scene at build index 2 and has
            // created the TalkingData object.
            Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.NotNull(EngineHost.Find("TalkingData"));
            // Level 1's start reaches all three reporters: a TalkingData mission, a Unity
            // Analytics custom event and an Adjust event.
            Assert.Contains("TalkingData Mission OnBegin 1", Log);
            Assert.Contains("Analytics CustomEvent Level 1 Begin", Log);
            Assert.Contains("Adjust trackEvent rmqufj {}", Log);
            // Reloading First does not end the TalkingData session; only Application.Quit does.
            Load("First");
            Assert.DoesNotContain("TalkingData OnEnd", Log);
            Application.Quit();
            Wait(0.1f);
            Assert.Contains("TalkingData OnEnd", Log);
        }

        [Fact]
        public void J22_ErrorsAndExceptionsAreAppendedToTheLogFile()
        {
            Load("First");
            // Two errors surround a plain log message, and only the errors are expected in the
            // file.
            Debug.LogError("lost the map");
            Debug.Log("just a note");
            Debug.LogError("lost the level");
            Wait(0.1f);
            string log = DataSaver.ReadFile(QLog.LogSavePath);
            // Each entry is the message followed by '@', and entries are separated by a newline,
            // which is why the second one is matched with a leading '\n'.
            Assert.Contains("lost the map@", log);
            Assert.Contains("\nlost the level@", log);
            Assert.DoesNotContain("just a note", log);
            Assert.DoesNotContain("Log", Log);
        }
    }
}
