// J7, the layout editor: the Editor scene driven by typed commands, DeviceItem's target rules,
// DeviceManager's checks, test play and the two-finger camera.
using Dalrero.RollingPharaoh;
using Dalrero.RollingPharaoh.LayoutEditor;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test loads the Editor scene on a fresh engine and data folder from EngineTest. It then
    /// builds layouts by typed commands or by placing devices directly.
    /// </summary>
    public class EditorTests : EngineTest
    {
        // The game's modes are statics that outlive scenes: leave them as a fresh start finds them.
        public override void Dispose()
        {
            // Test play leaves the mode at EditorTest and the game may be paused. Both are put
            // back before the engine reset, so the next test starts in classical mode and
            // unpaused.
            if (GameController.CurModeType == GameModeType.EditorTest)
            {
                GameController.CurModeType = GameModeType.Classical;
            }
            Selection.IsPause = false;
            base.Dispose();
        }

        // Screen points of cells: the camera looks straight down, a cell is 62.35 pixels.
        static string Tap(int x, int y)
        {
            // Cell (0,0) is at screen point (540, 960). For example, Tap(2,0) gives "touch 664.7
            // 960" and Tap(0,1) gives "touch 540 1022.35".
            return string.Format("touch {0} {1}", 540 + 62.35f * x, 960 + 62.35f * y);
        }

        static string Describe(SceneInfo info)
        {
            // One entry for the land and goal, then one per device: type, coordinate, comma-joined
            // targets and info, joined by " | ". Trim drops trailing blanks, so a plain tile reads
            // "Normal (0,0)". Empty targets inside leave a double space, as in "Lift (0,1)  T".
            var lines = new List<string> { "land " + info.landCoor + " goal " + info.victoryCoor };
            foreach (DeviceInfo device in info.info)
            {
                lines.Add((device.type + " " + device.coor + " " + string.Join(",", device.targets ?? new Coordinate[0]) + " " + device.info).Trim());
            }
            return string.Join(" | ", lines);
        }

        static DeviceItem Place(DeviceType type, int x, int y)
        {
            // This places a device straight through DeviceManager, without taps or the chosen
            // type.
            return DeviceManager.CreateDevice(type, new Coordinate(x, y));
        }

        [Fact]
        public void LayoutMadeByTapsIsSavedAndLoadedBack()
        {
            Load("Editor");
            // First, tiles are tapped in after each type is chosen, and the goal is set through
            // its cell button. Then a Status tap on the lift gives it info T. Finally, with the
            // trigger selected, two Targets taps on the lift link it at status 1, and the map is
            // named t.
            Do("click Type Normal", Tap(0, 0), Tap(2, 0), "click Type SingleTrigger", Tap(1, 0),
                "click Type Lift", Tap(0, 1), "click Type Victory", "click Cell (3,0)", "click Type PlayerLand", Tap(0, 0),
                "click Mode Status", Tap(0, 1), "click Mode Select", Tap(1, 0), "click Mode Targets", Tap(0, 1), Tap(0, 1),
                "type Path t");
            // The trigger's tags: itself and its lift, linked with status 1.
            Assert.Equal(new[] { "ActiveTag(Clone)", "TargetTag1(Clone)" }, UnityEngine.Object.FindObjectsOfType<TargetTagsObject>()
                .Select(tag => tag.name).OrderBy(name => name));
            // The first Save writes t. The second finds it and asks to overwrite, and the third
            // confirms. That makes two success lines.
            Do("click Save", "click Save");
            Assert.Contains("地图已存在，是否覆盖原地图？", Log);
            Do("click Save");
            Assert.True(File.Exists(Path.Combine(DataPath, "Data/NewMap/t.bytes")));
            Assert.Equal(2, Log.Count(line => line == "保存成功！"));

            // The trigger's target (0,1) is the lift, and its info TF comes from link status 1.
            const string layout = "land (0,0) goal (3,0) | Normal (0,0) | Normal (2,0) | SingleTrigger (1,0) (0,1) TF | Lift (0,1)  T";
            SceneInfo saved = EditorSaver.LoadSceneInfo("Data/NewMap/t.bytes");
            Assert.Equal(layout, Describe(saved));
            // A cell button takes the trigger's lift limits from its info and gives them back.
            DeviceButton button = EngineHost.Find("Cell (3,2)").GetComponent<DeviceButton>();
            // Index 2 is the SingleTrigger in the saved order; the button must hand back its info
            // unchanged.
            button.Init(saved.info[2], Coordinate.zero);
            Assert.Equal("TF", button.ToDeviceInfo().info);
            // A Fall tile added after saving must be gone after Load. This shows that Load
            // replaces the layout rather than merging into it.
            Do("click Mode SetType", "click Type Fall", Tap(3, 1), "click Load");
            Assert.Contains("读取成功！", Log);
            Assert.Null(DeviceManager.Instance.Find(new Coordinate(3, 1)));
            Assert.Equal(layout, Describe(DeviceManager.Instance.ToSceneInfo()));
        }

        [Fact]
        public void TestPlayUndoesDeathAndReturnsToEditingOnVictory()
        {
            Load("Editor");
            Place(DeviceType.Normal, 0, 0);
            Place(DeviceType.Normal, 1, 0);
            Place(DeviceType.Normal, 2, 0);
            Place(DeviceType.Victory, 3, 0);
            DeviceManager.Instance.LandCoor = Coordinate.zero;
            // One Right roll in test play is enough to check that the edit panel is hidden.
            Do("click Test", "wait 1.5", "click Right", "wait 1");
            Assert.Null(EngineHost.Find("EditPanel"));
            Do("click Restart", "wait 1.5");
            // Restart puts the pharaoh back at the land cell with the step count at zero.
            Assert.Equal(0, PlayerController.Instance.RollStep);

            // Lying over two empty cells: one death, one move taken back.
            Do("click Right", "wait 1", "click Up", "wait 2");
            Assert.Single(Log, line => line == "已自动撤销!");
            Assert.Equal(1, PlayerController.Instance.RollStep);
            Assert.Equal(new Coordinate(1, 0), PlayerController.Active.CoverCoors0);
            Assert.Equal(new Coordinate(2, 0), PlayerController.Active.CoverCoors1);

            // Right from lying on (1,0)–(2,0) stands the pharaoh on the goal at (3,0). Winning
            // ends test play, and the asserts check that every device is still as placed.
            Do("click Right", "wait 1");
            Assert.Contains("已退回到编辑状态!", Log);
            Assert.False(Selection.IsPause);
            Assert.NotNull(EngineHost.Find("EditPanel"));
            Assert.Equal(DeviceType.Victory, DeviceManager.Instance.Find(new Coordinate(3, 0)).CurType);
            Assert.Equal(DeviceType.Normal, DeviceManager.Instance.Find(new Coordinate(2, 0)).CurType);
            Assert.False(PlayerController.Instance.CanRoll);

            // ExitTest leaves test play without winning, and the layout again survives.
            Do("click Test", "wait 1", "click ExitTest");
            Assert.NotNull(EngineHost.Find("EditPanel"));
            Assert.Equal(DeviceType.Normal, DeviceManager.Instance.Find(new Coordinate(1, 0)).CurType);
        }

        [Fact]
        public void TargetsFollowTheRulesOfEachType()
        {
            Load("Editor");
            DeviceItem trigger = Place(DeviceType.StandTrigger, 0, 0);
            Place(DeviceType.Lift, 1, 0);
            Place(DeviceType.Normal, 2, 0);

            // A trigger links lifts only; taps on a linked lift step 0, 1, 2, then unlink.
            trigger.ChangeTarget(new Coordinate(2, 0));
            Assert.Empty(trigger.TargetsInfo);
            var statuses = new List<string>();
            // Each pass records the link status followed by the trigger's info. Status 0 gives no
            // info, 1 gives TF and 2 gives FT, and the fourth tap unlinks.
            for (int i = 0; i < 4; i++)
            {
                trigger.ChangeTarget(new Coordinate(1, 0));
                statuses.Add(trigger.TargetsInfo.Count == 0 ? "-" : trigger.TargetsInfo[0].status + trigger.ToDeviceInfo().info);
            }
            Assert.Equal(new[] { "0", "1TF", "2FT", "-" }, statuses);

            // A transfer keeps the newest target; a translation takes a neighbour, else the cell below.
            DeviceItem transfer = Place(DeviceType.Transfer, 3, 0);
            transfer.ChangeTarget(new Coordinate(0, 0));
            // The second target replaces the first, so (0,0) is dropped.
            transfer.ChangeTarget(new Coordinate(2, 0));
            Assert.Equal(new[] { new Coordinate(2, 0) }, transfer.ToDeviceInfo().targets);
            DeviceItem translation = Place(DeviceType.Translation, 0, 2);
            // (3,3) is not next to (0,2), so the translation falls back to (0,1).
            translation.ChangeTarget(new Coordinate(3, 3));
            Assert.Equal(new[] { new Coordinate(0, 1) }, translation.ToDeviceInfo().targets);

            // A split keeps the two newest.
            DeviceItem split = Place(DeviceType.Split, 1, 1);
            // Three targets are tapped and the oldest, (0,0), is dropped.
            foreach (int x in new[] { 0, 2, 3 })
            {
                split.ChangeTarget(new Coordinate(x, 0));
            }
            Assert.Equal(new[] { new Coordinate(2, 0), new Coordinate(3, 0) }, split.ToDeviceInfo().targets);
        }

        [Fact]
        public void SavingNeedsGoalStartAndRightTargets()
        {
            Load("Editor");
            // TakeLog empties the log, so each Contains below sees only the messages of its own
            // ToSceneInfo call.
            Assert.Null(DeviceManager.Instance.ToSceneInfo());
            Assert.Contains("没有设置胜利点！", EngineHost.TakeLog());

            Place(DeviceType.Victory, 3, 0);
            // The land coordinate has no tile under it yet, so this check still fails until a
            // Normal tile goes on (0,0).
            DeviceManager.Instance.LandCoor = Coordinate.zero;
            Assert.Null(DeviceManager.Instance.ToSceneInfo());
            Assert.Contains("没有设置法老空降点！", EngineHost.TakeLog());

            Place(DeviceType.Normal, 0, 0);
            DeviceItem split = Place(DeviceType.Split, 1, 0);
            // A split with one target fails the two-target rule.
            split.ChangeTarget(Coordinate.zero);
            Assert.Null(DeviceManager.Instance.ToSceneInfo());
            Assert.Contains("分裂机关必须设置且只能设置2个目标!", EngineHost.TakeLog());

            // Placing on (1,0) replaces the split, so that check passes again.
            Place(DeviceType.Normal, 1, 0);
            DeviceItem trigger = Place(DeviceType.SingleTrigger, 2, 0);
            Place(DeviceType.Lift, 1, 1);
            trigger.ChangeTarget(new Coordinate(1, 1));
            // The Fall tile replaces the lift, but the trigger's link to (1,1) stays. Putting a
            // Lift back on that cell is what makes the layout valid.
            Place(DeviceType.Fall, 1, 1);
            Assert.Null(DeviceManager.Instance.ToSceneInfo());
            Assert.Contains("按钮机关只能对应升降机关!", EngineHost.TakeLog());

            Place(DeviceType.Lift, 1, 1);
            Assert.NotNull(DeviceManager.Instance.ToSceneInfo());

            // A tile placed on the goal's cell takes the goal away.
            Place(DeviceType.Normal, 3, 0);
            // This fails with the same message as the empty layout.
            Assert.Null(DeviceManager.Instance.ToSceneInfo());
            Assert.Contains("没有设置胜利点！", EngineHost.TakeLog());
        }

        [Fact]
        public void TwoFingersPanAndZoomWithoutPlacing()
        {
            Load("Editor");
            // A tile type is chosen so that any touch taken as a tap would place a tile, which the
            // last assert rules out.
            Do("click Type Normal");
            Transform cam = Camera.main.transform;
            Vector3 start = cam.position;
            EngineHost.SetTouch(0, new Vector2(500, 900), TouchPhase.Began);
            EngineHost.SetTouch(1, new Vector2(600, 900), TouchPhase.Began);
            EngineHost.Step();
            // Both fingers move 60 pixels right; this is a pure pan, so the camera height must not
            // change.
            EngineHost.SetTouch(0, new Vector2(560, 900), TouchPhase.Moved);
            EngineHost.SetTouch(1, new Vector2(660, 900), TouchPhase.Moved);
            EngineHost.Step();
            Assert.True(cam.position.x < start.x - 2, "pan: the ground follows the fingers");
            Assert.Equal(start.y, cam.position.y, 3);

            Vector3 panned = cam.position;
            // Moving only the second finger widens the gap from 100 to 120 pixels, and the camera
            // drops by the same 20 units.
            EngineHost.SetTouch(1, new Vector2(680, 900), TouchPhase.Moved);
            EngineHost.Step();
            Assert.Equal(panned.y - 20, cam.position.y, 3);
            // Releasing and waiting must leave no tile, so no part of the gesture counted as a
            // tap.
            EngineHost.SetTouch(0, new Vector2(560, 900), TouchPhase.Ended);
            EngineHost.SetTouch(1, new Vector2(680, 900), TouchPhase.Ended);
            Wait(0.1f);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<DeviceItem>());
        }
    }
}
