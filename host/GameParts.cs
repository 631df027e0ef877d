// Scene parts for sharing, the QA survey, guide pages, colour themes and languages: objects and
// serialized references only, called from the scene builders.
using Albevo;
using cn.sharesdk.unity3d;
using Dalrero.Generic;
using Dalrero.RollingPharaoh;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // The guide pages by device type (the page's object is named after it): Chinese, English.
        static readonly (DeviceType type, string chinese, string english)[] GuideTexts =
        {
            (DeviceType.Normal, "在地砖上滚动石块", "Roll the stone over the tiles."),
            (DeviceType.Fall, "易碎砖：立在上面会碎", "Fragile tiles break under a standing stone."),
            (DeviceType.Lift, "升降台降下时不能站", "A lowered lift is no floor."),
            (DeviceType.SingleTrigger, "压住开关就能升降台子", "Any pose on this switch moves its lifts."),
            (DeviceType.StandTrigger, "立在开关上才能升降台子", "Stand upright on this switch to move its lifts."),
            (DeviceType.Transfer, "立在传送门上会被传走", "Stand upright on a portal to be sent away."),
            (DeviceType.Translation, "单格站上去会被推一格", "A one-cell pose is pushed one cell on."),
            (DeviceType.Split, "立在上面会分成两半", "Stand upright here to split in two."),
            (DeviceType.Victory, "立在终点就过关", "Stand upright on the goal to win."),
            (DeviceType.None, "卡关时试试提示和撤销", "Stuck? Try a hint or an undo."),
        };

        /// <summary>The share button (ShareScript with the SDK; a day's first share gives a hint card) and ShareDemo's GUI.</summary>
        static void AddShare(Transform canvas)
        {
            // ShareSDK and ShareScript share one object; the success event reads
            // HintManager.Instance when it fires, not when the scene is built, and adds one hint
            // card.
            GameObject shareObj = Build.Obj("ShareScript");
            Build.Add<ShareSDK>(shareObj);
            ShareScript share = Build.Add<ShareScript>(shareObj, "onShareSuccess", EventOf(() => HintManager.Instance.AddCard(1)));
            // Each click calls ShowShareMenu with true.
            GameObject button = Build.Button("Share", canvas, () => share.ShowShareMenu(true)).gameObject;
            // One entry per language: a sprite from Resources/Language, a tint and a size, 160 x
            // 80 for Chinese and 200 x 80 for English.
            Build.Add<LanguageImage>(button, "data", new[]
            {
                new LanguageImage.ImageData(SystemLanguage.Chinese, Resources.Load<Sprite>("Language/Share_zh"), Color.red, new Vector2(160, 80)),
                new LanguageImage.ImageData(SystemLanguage.English, Resources.Load<Sprite>("Language/Share_en"), Color.blue, new Vector2(200, 80)),
            });

            // ShareDemo lives on its own object with a second ShareSDK, apart from the button's
            // ShareScript.
            GameObject demo = Build.Obj("ShareDemo");
            Build.Add<ShareSDK>(demo);
            Build.Add<ShareDemo>(demo);
        }

        /// <summary>The QA button, the menu with its question, four answer toggles and a close button.</summary>
        static void AddQA(Transform canvas)
        {
            // The QA button shows "?" and takes its sprite through ColorImage, from the "Btn"
            // directory under the name "QA".
            Button open = Build.Button("QAButton", canvas);
            Build.Label("QAButtonText", open.transform, "?");
            Build.Add<ColorImage>(open.gameObject, "dirName", "Btn", "spriteName", "QA");
            // The menu starts inactive; QAUIManager is given both the button that opens it and the
            // menu itself.
            GameObject menu = Build.Obj("QAMenu", canvas, false);
            Text title = Build.Label("QATitle", menu.transform);
            Build.Add<LanguageSimpleText>(title.gameObject, "data", new[]
            {
                new LanguageSimpleText.SimpleTextData(SystemLanguage.Chinese, "问卷"),
                new LanguageSimpleText.SimpleTextData(SystemLanguage.English, "Survey"),
            });
            Text question = Build.Label("QAQuestion", menu.transform);
            // The same four colours, white, yellow, green and red in this order, go to every
            // ColorColor and to the dust's ColorSimpleParticles in this file.
            Build.Add<ColorColor>(question.gameObject, "colors", new[] { Color.white, Color.yellow, Color.green, Color.red });
            // Four answer toggles, each with a child label; QAShower gets the array in index
            // order, so QAAnswer0 is the first answer.
            var toggles = new Toggle[4];
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i] = Build.Add<Toggle>(Build.Obj("QAAnswer" + i, menu.transform));
                Build.Label("QAAnswerText" + i, toggles[i].transform);
            }
            QAShower shower = Build.Add<QAShower>(menu, "questionText", question, "answerToggles", toggles);
            QAUIManager manager = Build.Add<QAUIManager>(Build.Obj("QAUIManager", canvas), "buttonShowQA", open, "qAShower", shower, "qAMenu", menu);
            // Closing goes through MenuManager first, then asks QAUIManager whether the QA button
            // should be hidden.
            Button close = Build.Button("QAClose", menu.transform, () =>
            {
                MenuManager.CloseMenu(menu);
                manager.TryHideButton();
            });
            // This EscapeEvent keeps its default fields, while the guide's one names its own
            // handler and sets clickButtonOnEsc to false.
            Build.Add<EscapeEvent>(close.gameObject);
            Build.Label("QACloseText", close.transform, "X");
        }

        /// <summary>The guide: a panel whose grid holds one inactive page per device type, with paging buttons.</summary>
        static void AddGuide(Transform canvas)
        {
            // The guide object is active, but its hide image and panel start inactive; GuidePage
            // gets both.
            GameObject guide = Build.Obj("GuidePage", canvas);
            GameObject hide = Build.Obj("GuideHide", guide.transform, false);
            Build.Add<Image>(hide);
            GameObject panel = Build.Obj("GuidePanel", guide.transform, false);
            GameObject titles = Build.Obj("GuideTitle", panel.transform);
            // One title object per language under GuideTitle, each handed to LanguageObject with
            // its language.
            Build.Add<LanguageObject>(titles, "data", new[]
            {
                new LanguageObject.LItemData(SystemLanguage.Chinese, Build.Label("GuideTitleCN", titles.transform, "新手引导").gameObject),
                new LanguageObject.LItemData(SystemLanguage.English, Build.Label("GuideTitleEN", titles.transform, "Guide").gameObject),
            });
            GameObject grid = Build.Obj("GuideGrid", panel.transform);
            var pages = new List<GameObject>();
            var needGuide = new List<DeviceType>();
            // Pages and device types are appended together, so deviceGuidePages[i] is the page for
            // needGuideDevices[i], in GuideTexts order from Normal to None; each page is named
            // after its type and starts inactive.
            foreach (var (type, chinese, english) in GuideTexts)
            {
                GameObject page = Build.Obj(type.ToString(), grid.transform, false);
                // Chinese text is size 40 in white, English size 32 in yellow.
                Build.Add<LanguageText>(Build.Label(type + "Guide", page.transform).gameObject, "data", new[]
                {
                    new LanguageText.TextData(SystemLanguage.Chinese, chinese, 40, null, Color.white),
                    new LanguageText.TextData(SystemLanguage.English, english, 32, null, Color.yellow),
                });
                pages.Add(page);
                needGuide.Add(type);
            }
            Button next = Build.Button("GuideNext", panel.transform);
            Build.Label("GuideNextText", next.transform, ">");
            Button previous = Build.Button("GuidePrevious", panel.transform);
            Build.Label("GuidePreviousText", previous.transform, "<");
            Button close = Build.Button("GuideClose", panel.transform);
            Build.Label("GuideCloseText", close.transform, "OK");
            // The close button carries both the "OK" label and a sprite per language from
            // Resources/Language.
            Build.Add<LanguageSimpleImage>(close.gameObject, "data", new[]
            {
                new LanguageSimpleImage.ImageData(SystemLanguage.Chinese, Resources.Load<Sprite>("Language/Close_zh")),
                new LanguageSimpleImage.ImageData(SystemLanguage.English, Resources.Load<Sprite>("Language/Close_en")),
            });
            // Pages are 600 x 800 cells with 40 between them along x; the GridLayoutGroup is made
            // inline and passed straight in as GuidePage's gridLayoutGroup.
            GuidePage guidePage = Build.Add<GuidePage>(guide, "gridLayoutGroup", Build.Add<GridLayoutGroup>(grid, "m_CellSize", new Vector2(600, 800), "m_Spacing", new Vector2(40, 0)),
                "needGuideDevices", needGuide, "deviceGuidePages", pages, "hideImage", hide, "guidePanel", panel,
                "nextPageButton", next, "prePageButton", previous, "closeButton", close);
            // The back key closes the guide on any page.
            Build.Add<EscapeEvent>(panel, "onEsc", EventOf(guidePage.CloseMenu), "clickButtonOnEsc", false);
        }

        /// <summary>The ColorManager prefab, a button for its next colour, and the map's particles that follow the colour and scale.</summary>
        static void AddColors(Transform canvas)
        {
            // The button reads ColorManager.Instance at click time, after this prefab copy has
            // been made.
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("SingletonPrefabs/ColorManager"));
            GameObject next = Build.Button("NextColor", canvas, () => ColorManager.Instance.NextColor()).gameObject;
            // textOrImage is set to false here, unlike the QA question's ColorColor, which keeps
            // its default.
            Build.Add<ColorColor>(next, "colors", new[] { Color.white, Color.yellow, Color.green, Color.red }, "textOrImage", false);

            // Dust and Sparkle are root objects, each with its own ParticleSystem; only Dust sets
            // useRootScale.
            GameObject dust = Build.Obj("Dust");
            Build.Add<ParticleSystem>(dust);
            Build.Add<ScaledParticles>(dust, "useRootScale", true);
            Build.Add<ColorSimpleParticles>(dust, "colors", new[] { Color.white, Color.yellow, Color.green, Color.red });
            GameObject sparkle = Build.Obj("Sparkle");
            Build.Add<ParticleSystem>(sparkle);
            Build.Add<ScaledParticles>(sparkle);
            // Four ColorCurves, each given new Gradients for min, max and speed, so none of those
            // fields is null.
            var curves = new ColorParticles.ColorCurve[4];
            for (int i = 0; i < curves.Length; i++)
            {
                curves[i] = new ColorParticles.ColorCurve { minGradient = new Gradient(), maxGradient = new Gradient(), speedColor = new Gradient() };
            }
            Build.Add<ColorParticles>(sparkle, "colorCurves", curves);
        }

        /// <summary>Buttons that switch the language; a note confirms the switch in the chosen language.</summary>
        static void AddLanguage(Transform canvas)
        {
            // Each language button switches the language first, then sets both texts of this note,
            // Chinese first and English second.
            MultiLanguageText note = Build.Add<MultiLanguageText>(Build.Label("LanguageNote", canvas).gameObject);
            Build.Button("LanguageChinese", canvas, () =>
            {
                LanguageManager.ShowChinese();
                note.SetContent("已切换到中文", "Switched to Chinese");
            });
            Build.Button("LanguageEnglish", canvas, () =>
            {
                LanguageManager.ShowEnglish();
                note.SetContent("已切换到英文", "Switched to English");
            });
        }
    }
}
