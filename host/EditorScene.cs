// Builder of the Editor scene.
using Dalrero.Generic;
using Dalrero.RollingPharaoh;
using Dalrero.RollingPharaoh.LayoutEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the Editor scene: a top-down camera panned and zoomed by scroll bars, the layout
        /// managers, an edit panel with save, load and test, one button per device type and mode, a
        /// 4 x 3 board of cells, and the controls used while testing.
        /// </summary>
        static void BuildEditor()
        {
            // The camera looks straight down at the ground grid; scroll bars pan and zoom it.
            Transform canvas = Build.Canvas();
            Build.Add<EventSystem>(Build.Obj("EventSystem"));
            GameObject scrollObj = Build.Obj("ScrollView", canvas);
            // The two bars are children of the scroll view and become the ScrollRect's horizontal
            // and vertical bars; the vertical one is named ScrollZ because screen up is world z
            // for this camera.
            Build.Add<ScrollRect>(scrollObj, "m_HorizontalScrollbar", Build.Add<Scrollbar>(Build.Obj("ScrollX", scrollObj.transform)),
                "m_VerticalScrollbar", Build.Add<Scrollbar>(Build.Obj("ScrollZ", scrollObj.transform)));
            Scrollbar zoomBar = Build.Add<Scrollbar>(Build.Obj("Zoom", canvas));
            GameObject cameraObj = Build.Obj("Main Camera");
            // A 90 degree turn about x points the camera's forward at world down and its up at
            // world +z; it sits 80 units above the ground.
            cameraObj.transform.rotation = Quaternion.Euler(90, 0, 0);
            cameraObj.transform.position = new Vector3(0, 80, 0);
            Build.Add<Camera>(cameraObj);
            Build.Add<EditorCameraController>(cameraObj, "scrollRect", scrollObj.GetComponent<ScrollRect>(), "scrollBar", zoomBar);

            Build.Add<SceneMap>(Build.Obj("SceneMap"));
            Build.Add<Selection>(Build.Obj("Selection"));
            Build.Add<DeviceManager>(Build.Obj("DeviceManager"));
            Build.Add<GridManager>(Build.Obj("GridManager"), "gridPrefab", Resources.Load<GameObject>("LayoutEditor/Prefabs/Grid"));
            Build.Add<TargetTagsManager>(Build.Obj("TargetTagsManager"));

            // The editing panel, hidden while a layout is tested.
            GameObject editPanel = Build.Obj("EditPanel", canvas);
            InputField path = Build.Add<InputField>(Build.Obj("Path", editPanel.transform));
            Build.Add<SensitiveWordsChecker>(path.gameObject);
            // The path field's object also carries SensitiveWordsChecker. The edit panel is the
            // saver's hideOnTest, and the Save, Load, Test, type, mode and board buttons are all
            // inside it.
            EditorSaver saver = Build.Add<EditorSaver>(Build.Obj("EditorSaver"), "pathField", path, "hideOnTest", editPanel);
            Build.Button("Save", editPanel.transform, saver.Save);
            Build.Button("Load", editPanel.transform, saver.Load);
            Build.Button("Test", editPanel.transform, saver.Test);
            // One DeviceTypeButton per DeviceType value, named "Type " plus the value, so a new
            // enum value gets a button here; the mode loop below does the same for ModeType.
            foreach (DeviceType type in System.Enum.GetValues<DeviceType>())
            {
                Build.Add<DeviceTypeButton>(Build.Button("Type " + type, editPanel.transform).gameObject, "dType", type);
            }
            foreach (ModeType mode in System.Enum.GetValues<ModeType>())
            {
                Build.Add<EditorModeButton>(Build.Button("Mode " + mode, editPanel.transform).gameObject, "mode", mode);
            }

            // A board of cell buttons, 4 x 3 from (0,0): a click taps that cell.
            GameObject board = Build.Obj("Board", editPanel.transform);
            // y is the outer loop and x the inner one, so cells are made row by row: (0,0) to
            // (3,0), then (0,1) on, ending at (3,2), twelve in all, each labelled DeviceType.None.
            for (int y = 0; y < 3; y++)
            {
                for (int x = 0; x < 4; x++)
                {
                    Coordinate coor = new Coordinate(x, y);
                    GameObject cell = Build.Button("Cell " + coor, board.transform).gameObject;
                    Build.Label("Cell " + coor + " Type", cell.transform, DeviceType.None.ToString());
                    Build.Add<DeviceButton>(cell, "coordinate", coor);
                }
            }

            // While testing: roll buttons, restart and exit.
            AddRollArrows(canvas);
            // Restart and ExitTest sit on the canvas, outside the edit panel, so they stay visible
            // when hideOnTest hides that panel.
            Build.Button("Restart", canvas, saver.RestartTest);
            Build.Button("ExitTest", canvas, saver.ExitTest);

            // The message label starts inactive and is handed to MessageManager.
            Build.Add<MessageManager>(Build.Obj("MessageManager", canvas), "messageText", Build.Label("Message", canvas, "", false));
        }
    }
}
