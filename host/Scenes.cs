// The scene builders: each creates the objects its scene holds, with the game's components and
// their serialized references, as the scene file would. No game rule lives here.
using Albevo.Net;
using Dalrero.RollingPharaoh;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Kept in build-index order: RegisterAll gives each name the index of its place here, and
        /// Program.Show looks names up by the active scene's build index.
        /// </summary>
        public static readonly string[] Names = { "First", "Select", "Game", "Editor" };

        public static void RegisterAll()
        {
            // Each scene gets a name, a build index and the method that builds its objects.
            EngineHost.RegisterScene("First", 0, BuildFirst);
            EngineHost.RegisterScene("Select", 1, BuildSelect);
            EngineHost.RegisterScene("Game", 2, BuildGame);
            EngineHost.RegisterScene("Editor", 3, BuildEditor);
        }

        static void BuildGame()
        {
            GameObject cameraObj = Build.Obj("Main Camera");
            // The camera is tilted 55 degrees down; SmoothFollowPlayer starts from an offset 14 up
            // and 10 back.
            cameraObj.transform.rotation = Quaternion.Euler(55, 0, 0);
            Build.Add<Camera>(cameraObj);
            Build.Add<CameraFitMap>(cameraObj, "disRate", new Vector3(1.2f, 1.6f, 0), "offset", Vector3.zero);
            Build.Add<SmoothFollowPlayer>(cameraObj, "firstDir", new Vector3(0, 14, -10));

            Transform canvas = Build.Canvas();
            AddColors(canvas);
            // UIEvents is made before the menus because their buttons are wired to its methods.
            UIEvents ui = Build.Add<UIEvents>(Build.Obj("UIEvents", canvas));

            // The map root and the death menu it opens.
            GameObject dieMenu = Build.Obj("DieMenu", canvas, false);
            Build.Label("DieTitle", dieMenu.transform, "You died");
            Build.Button("Resurrect", dieMenu.transform, ui.Resurrect);
            // The ad key index is 5. Each AddAdButton call passes its own index (1 stage unlock, 2
            // free card, 3 card box double, 4 star reward double, 5 here), so their ad counts and
            // reset times use separate key names.
            AddAdButton("ResurrectByAd", dieMenu.transform, "Resurrect", 5, ui.Resurrect_NotUseCard);
            Build.Button("Refuse", dieMenu.transform, ui.RefuseResurgence);
            // SceneMap gets the death menu, which starts inactive.
            Build.Add<SceneMap>(Build.Obj("SceneMap"), "dieMenu", dieMenu);

            GameObject game = Build.Obj("Game");
            Build.Add<GravityController>(game);
            Build.Add<LevelAnalystic>(game);
            // PlayerController finds it to send a victory's best steps or a death's play process.
            Build.Add<BreakMinStepNB>(Build.Obj("BreakMinStepNB", game.transform));
            Build.Add<PassTimer>(Build.Obj("PassTimer"));

            // Input: four arrow buttons that repeat while held, and a swipe area.
            AddRollArrows(canvas);
            GameObject swipeArea = Build.Obj("SwipeArea", canvas);
            Build.Add<FingerGesturesMovement>(swipeArea);
            Build.Add<FingerGestures>(swipeArea);
            // The Switch button starts inactive and is handed to MenuManager as switchButtonObj.
            Button switchButton = Build.Button("Switch", canvas, PlayerController.SwitchSplit, false);
            Build.Add<MenuManager>(Build.Obj("MenuManager"), "switchButtonObj", switchButton.gameObject);

            Build.Button("Undo", canvas, ui.UseUndoCard);
            Button hint = Build.Button("Hint", canvas, ui.ShowHint);
            Build.Button("Restart", canvas, ui.ReloadCurScene);
            Build.Button("Home", canvas, ui.LoadSelectScene);
            // One label per counter type, named after it and given a TextShower of that type;
            // seven in all.
            foreach (TextShower.TextType type in new[] { TextShower.TextType.Level, TextShower.TextType.RollStep,
                TextShower.TextType.MinStep, TextShower.TextType.CurPassTime, TextShower.TextType.HintCard,
                TextShower.TextType.ResurrectCard, TextShower.TextType.UndoCard })
            {
                Build.Add<TextShower>(Build.Label(type.ToString(), canvas).gameObject, "textType", type);
            }

            // The victory menu: stars and the buttons to go on.
            GameObject victoryPanel = Build.Obj("VictoryPanel", canvas, false);
            Build.Label("VictoryTitle", victoryPanel.transform, "Victory");
            // Three star labels, all inactive, handed to VictoryMenu as starObjs.
            var stars = new GameObject[3];
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = Build.Label("Star" + i, victoryPanel.transform, "*", false).gameObject;
            }
            GameObject buttons = Build.Obj("VictoryButtons", victoryPanel.transform);
            Build.Button("NextLevel", buttons.transform, ui.LoadNextScene);
            Build.Button("Replay", buttons.transform, ui.ReloadCurScene);
            Build.Button("Back", buttons.transform, ui.LoadSelectScene);
            Build.Add<VictoryMenu>(Build.Obj("VictoryMenu", canvas), "menuObj", victoryPanel, "starObjs", stars, "buttonsRoot", buttons);
            // Comes after the VictoryMenu is built, because AddCardReward looks that component up
            // under the canvas with GetComponentInChildren and sets its cardRewardAnimation.
            AddCardReward(canvas);

            Build.Add<MessageManager>(Build.Obj("MessageManager", canvas), "messageText", Build.Label("Message", canvas, "", false));
            Build.Add<ClassicalGame>(Build.Obj("ClassicalGame"));
            AddShare(canvas);
            AddQA(canvas);
            AddGuide(canvas);
            AddLanguage(canvas);
            // These builders take the ui, camera and death menu made above, so they stay after
            // them.
            AddMenus(canvas, ui, cameraObj);
            AddLevelIntro(canvas);
            AddTimers(canvas, ui, dieMenu);
            AddPassTime(canvas);
            AddRedPoint(hint);
            AddBackground(cameraObj.GetComponent<Camera>());
        }

        /// <summary>Four arrow buttons that roll the pharaoh, repeating while held.</summary>
        static void AddRollArrows(Transform canvas)
        {
            // Used by both the Game and Editor scenes; each arrow gets its direction, and its
            // LongPressButton's BoolEvent calls that arrow's PlayerControlEvents.PlayerInput.
            foreach (RollDirection dir in new[] { RollDirection.Up, RollDirection.Down, RollDirection.Left, RollDirection.Right })
            {
                GameObject arrow = Build.Obj(dir.ToString(), canvas);
                PlayerControlEvents events = Build.Add<PlayerControlEvents>(arrow, "rollDirection", dir);
                // The event is made and wired before Add so it can be passed in as the serialized
                // onTrigger.
                var onTrigger = new LostEvents.BoolEvent();
                onTrigger.AddListener(events.PlayerInput);
                Build.Add<LongPressButton>(arrow, "onTrigger", onTrigger);
            }
        }
    }
}
