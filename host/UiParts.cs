// Scene parts for the menus and back key, timers and events, and small widgets (jobs J24-J26),
// each called from the builder of the scene that holds it.
using Albevo;
using Dalrero.RollingPharaoh;
using Memo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Game: the menu button (Escape presses it), the game menu and the help pages. The two
        /// menus are one ActiveController group, pop open (ScaleAnimation), blur the camera, hide
        /// the menu button while open (ActiveLinkCounter, UIActiveCounter) and close on Escape.
        /// </summary>
        static void AddMenus(Transform canvas, UIEvents ui, GameObject cameraObj)
        {
            Build.Add<Blur>(cameraObj).enabled = false;
            GameObject menus = Build.Obj("Menus", canvas);
            GameObject shade = Build.Obj("Shade", menus.transform, false);
            Build.Add<Image>(shade, "m_Color", new Color(0f, 0f, 0f, 0.5f));

            GameObject gameMenu = Build.Obj("GameMenu", menus.transform, false);
            GameObject helpMenu = Build.Obj("HelpMenu", menus.transform, false);
            Button menuButton = Build.Button("Menu", canvas, () => ui.SetActiveTrue(gameMenu));
            Build.Add<AudioButton>(menuButton.gameObject);
            Build.Add<EscapeEvent>(menuButton.gameObject);
            UIActiveCounter menuCounter = Build.Add<UIActiveCounter>(menuButton.gameObject);

            foreach (GameObject menu in new[] { gameMenu, helpMenu })
            {
                Build.Add<ScaleAnimation>(menu);
                Build.Add<ActiveController>(menu, "groupTag", menus);
                Build.Add<ActiveLinkCounter>(menu, "antiActiveObjs", new[] { menuCounter });
                Build.Add<OnEnableEvent>(menu, "onEnable", EventOf(() => ui.BlurEnable(true)));
                Build.Add<OnDisableEvent>(menu, "onDisable", EventOf(() => ui.BlurEnable(false)));
            }
            Build.Add<ActiveLinkObjects>(gameMenu, "sameActiveObjs", new[] { shade });
            Build.Label("MenuTitle", gameMenu.transform, "Menu");
            Build.Add<RotateAnimation>(Build.Obj("Gear", gameMenu.transform), "eulerAngles", new Vector3(0f, 0f, -90f));
            Build.Add<EscapeEvent>(Build.Button("CloseMenu", gameMenu.transform, () => ui.CloseMenu(gameMenu)).gameObject);
            Build.Button("Help", gameMenu.transform, () => ui.SetActiveTrue(helpMenu));

            // Help: three pages side by side in a grid that LabelGroup slides a page at a time.
            GameObject pages = Build.Obj("Pages", helpMenu.transform);
            GridLayoutGroup grid = Build.Add<GridLayoutGroup>(pages, "m_CellSize", new Vector2(900f, 1200f), "m_Spacing", new Vector2(20f, 0f));
            string[] texts = { "Roll the stone onto the goal", "It must stand upright on the goal", "Stay on the tiles" };
            for (int i = 0; i < texts.Length; i++)
            {
                Build.Label("Page" + i, pages.transform, texts[i]).transform.localPosition = new Vector3(i * 920f, 0f, 0f);
            }
            Button next = Build.Button("NextPage", helpMenu.transform);
            Build.Label("NextLabel", next.transform, ">");
            Button previous = Build.Button("PrePage", helpMenu.transform);
            Build.Label("PreLabel", previous.transform, "<");
            Build.Add<LabelGroup>(helpMenu, "gridLayoutGroup", grid, "nextPageButton", next, "prePageButton", previous);
            Build.Add<EscapeEvent>(Build.Button("CloseHelp", helpMenu.transform, () => ui.CloseMenu(helpMenu)).gameObject);
        }

        /// <summary>Game: a black cover with the level as a Roman stage and step, fading out after two seconds.</summary>
        static void AddLevelIntro(Transform canvas)
        {
            GameObject intro = Build.Obj("LevelIntro", canvas);
            Build.Add<Image>(intro, "m_Color", new Color(0f, 0f, 0f, 1f));
            Build.Add<FadeEffect>(intro, "delay", 2f);
            Build.Add<LevelShower>(Build.Label("LevelTitle", intro.transform).gameObject);
        }

        /// <summary>
        /// Game: the level-1 tutorial (LevelEvent, TimeEvents, DestroyLater), the tip after 15 s
        /// without a touch (NoInputEvent, UIEffects) and the death menu's countdown to refusing
        /// (SecondCounter).
        /// </summary>
        static void AddTimers(Transform canvas, UIEvents ui, GameObject dieMenu)
        {
            GameObject tutorial = Build.Obj("Tutorial", canvas, false);
            Build.Label("TutorialRoll", tutorial.transform, "Swipe or tap the arrows to roll");
            GameObject goal = Build.Label("TutorialGoal", tutorial.transform, "Stand upright on the goal", false).gameObject;
            var item = new TimeEvents.TimeEventItem { enable = true, triggerTime = 3f, onTrigger = EventOf(() => ui.SetActiveTrue(goal)) };
            Build.Add<TimeEvents>(tutorial, "eventList", new System.Collections.Generic.List<TimeEvents.TimeEventItem> { item });
            Build.Add<DestroyLater>(tutorial, "existTime", 6f);
            Build.Add<LevelEvent>(Build.Obj("TutorialEvent", canvas), "keyName", "LevelEvent_Tutorial", "level", 1,
                "onLevel", EventOf(() => ui.SetActiveTrue(tutorial)));

            Text tip = Build.Label("IdleTip", canvas, "Stuck? Try a hint", false);
            GameObject noInput = Build.Obj("NoInput", canvas);
            UIEffects effects = Build.Add<UIEffects>(noInput);
            Build.Add<NoInputEvent>(noInput, "isLoop", true, "onTimeMax", EventOf(() => { ui.SetActiveTrue(tip.gameObject); effects.FadeIn(tip); }),
                "onKeyDown", EventOf(() => ui.SetActiveFalse(tip.gameObject)));

            Build.Add<SecondCounter>(Build.Label("DieCountdown", dieMenu.transform).gameObject, "firstValue", 10,
                "onTrigger", EventOf(ui.RefuseResurgence));
        }

        /// <summary>Game: the time of this try, shown once the level has been passed with a star.</summary>
        static void AddPassTime(Transform canvas)
        {
            GameObject passTime = Build.Obj("PassTime", canvas);
            Build.Add<PassTimeController>(passTime);
            Build.Add<TextShower>(Build.Label("PassTimeText", passTime.transform, "Time {0}").gameObject,
                "textType", TextShower.TextType.CurPassTime, "useFormat", true);
        }

        /// <summary>A red point on the button until the button is first clicked.</summary>
        static void AddRedPoint(Button button)
        {
            Build.Add<RedPointButton>(button.gameObject, "redPointObj", Build.Label(button.name + "RedPoint", button.transform, "!").gameObject,
                "redPointKeyName", "RedPoint_" + button.name);
        }

        /// <summary>Game: a background camera that takes the main camera's view, with a backdrop stretched to the screen.</summary>
        static void AddBackground(Camera mainCamera)
        {
            GameObject backCamera = Build.Obj("BackgroundCamera");
            Build.Add<Camera>(backCamera);
            Build.Add<SameCameraView>(backCamera, "targetCamera", mainCamera);
            Build.Add<ScaleFitScreen>(Build.Obj("Backdrop", backCamera.transform));
        }

        /// <summary>
        /// Select: Escape opens the quit menu (ExitGame), whose No button Escape presses; a review
        /// button (UrlEvent) on it.
        /// </summary>
        static void AddQuitMenu(Transform canvas)
        {
            GameObject quitMenu = Build.Obj("QuitMenu", canvas, false);
            ExitGame exit = Build.Add<ExitGame>(Build.Obj("ExitGame", canvas), "quitGameObj", quitMenu);
            Build.Add<EscapeEvent>(exit.gameObject, "onEsc", EventOf(exit.OpenQuitMenu), "clickButtonOnEsc", false);
            Build.Label("QuitTitle", quitMenu.transform, "Quit the game?");
            Build.Button("QuitYes", quitMenu.transform, exit.Quit);
            Build.Add<EscapeEvent>(Build.Button("QuitNo", quitMenu.transform, exit.CloseQuitMenu).gameObject);
            UrlEvent review = Build.Add<UrlEvent>(quitMenu);
            Build.Button("Review", quitMenu.transform, review.OpenURL);
        }

        /// <summary>Escape presses the named buttons (the menus' close buttons) while they are shown, the last shown first.</summary>
        static void AddBackKeys(Transform root, params string[] buttonNames)
        {
            foreach (Transform child in root)
            {
                if (System.Array.IndexOf(buttonNames, child.name) >= 0)
                {
                    Build.Add<EscapeEvent>(child.gameObject);
                }
                AddBackKeys(child, buttonNames);
            }
        }

        static UnityEvent EventOf(UnityAction action)
        {
            var unityEvent = new UnityEvent();
            unityEvent.AddListener(action);
            return unityEvent;
        }
    }
}
