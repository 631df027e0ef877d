/*
 * UI component for storing layouts and trying them out. Save and Load use the name in the input
 * field, stored as a .bytes file under LayoutDir, and a name beginning with @ loads a built-in
 * level instead. Test snapshots the validated layout into testInfo, clears the editor items and
 * starts a game from that snapshot. ExitTest, which also runs on victory and before any load,
 * tears the game devices down and rebuilds the editor from the snapshot.
 */
using UnityEngine;
using UnityEngine.UI;
using Albevo;
using Dalrero.Generic;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    public class EditorSaver : MonoBehaviour
    {
        public const string LayoutDir = "Data/NewMap/";
        public const string PassRollDir = "Data/PassRoll/";

        [SerializeField]
        private InputField pathField;
        [SerializeField]
        private GameObject hideOnTest;

        private SceneInfo testInfo;

        public string InputPath
        {
            // A field value of level1 gives Data/NewMap/level1.bytes.
            get { return LayoutDir + pathField.text + ".bytes"; }
        }

        #region Save&Load
        public void Save()
        {
            Save(InputPath);
        }
        public void Load()
        {
            var p = pathField.text;
            if (string.IsNullOrEmpty(p))
            {
                return;
            }
            // The rest of the text, for example 3 from @3, is passed to ResourcesLoad.
            if (p[0] == '@')
            {
                string level = p.Remove(0, 1);
                ResourcesLoad(level);
            }
            else
            {
                Load(InputPath);
            }
        }

        private string lastWarningPath = null;
        public void Save(string path)
        {
            // Overwrite confirmation: the first save to an existing file only warns and remembers
            // the path, and a second save to the same path goes through; saving to another path
            // replaces or clears the remembered one.
            if (lastWarningPath != path && DataSaver.ExistsFile(path))
            {
                MessageManager.ShowMessage("地图已存在，是否覆盖原地图？", "The map with the same name has been existed. Do you want to cover it?", 3);
                lastWarningPath = path;
                return;
            }
            lastWarningPath = null;

            SceneInfo info;
            // During a test the editor items have been destroyed, so the snapshot is saved
            // instead.
            if (testInfo != null)
            {
                info = testInfo;
            }
            else
            {
                info = DeviceManager.Instance.ToSceneInfo();
            }
            // A null result means validation failed and has already shown its message.
            if (info != null)
            {
                DataSaver.SaveData(info, path);
                MessageManager.ShowMessage("保存成功！", "Save successfully!", 3);
            }
        }
        public void Load(string path)
        {
            // Ends any running test first, so testInfo is cleared and a later Save writes the
            // loaded layout, not the old snapshot.
            ExitTest();
            if (!DataSaver.ExistsFile(path))
            {
                MessageManager.ShowMessage("地图不存在！", "The map is not existed!", 3);
                return;
            }
            SceneInfo info = LoadSceneInfo(path);
            CreateByInfo(info);
        }

        public void ResourcesLoad(string level)
        {
            ExitTest();
            SceneInfo info = ClassicalModeOrder.LoadSceneInfo(level);
            CreateByInfo(info);
        }

        private void CreateByInfo(SceneInfo info)
        {
            if (info != null)
            {
                DeviceManager.Instance.FromSceneInfo(info);
                MessageManager.ShowMessage("读取成功！", "Load successfully!", 3);
            }
            else
            {
                MessageManager.ShowMessage("地图不存在！", "The map is not existed!", 3);
            }
        }

        public static SceneInfo LoadSceneInfo(string path)
        {
            return DataSaver.LoadData<SceneInfo>(path);
        }
        #endregion

        #region Test

        public void Test()
        {
            if (testInfo == null)
            {
                TryTest();
            }
            else
            {
                ExitTest();
            }
        }

        /// <summary>
        /// Does nothing if validation fails; otherwise the editor items are replaced by a playable
        /// game built from the snapshot, with OnTestVictory ending the test on a win.
        /// </summary>
        public void TryTest()
        {
            if (testInfo == null)
            {
                testInfo = DeviceManager.Instance.ToSceneInfo();
                if (testInfo != null)
                {
                    DeviceManager.Instance.DestroyAllDevices();
                    GameController.CurModeType = GameModeType.EditorTest;
                    GameController.GameInit("EditorTest", testInfo, OnTestVictory);
                    PlayerController.Instance.CanRoll = true;
                    PlayerController.Instance.CanInput = true;
                    Selection.IsPause = true;
                    hideOnTest.SetActive(false);
                }
            }
        }

        public void ExitTest()
        {
            if (testInfo != null)
            {
                // Removes the game's devices before the editor items are rebuilt from the
                // snapshot.
                SceneMap.Instance.DestroyAllDevices();
                DeviceManager.Instance.FromSceneInfo(testInfo);
                testInfo = null;
                PlayerController.Instance.CanRoll = false;
                Selection.IsPause = false;
                hideOnTest.SetActive(true);
            }
        }

        /// <summary>
        /// Replays the same snapshot without validating again.
        /// </summary>
        public void RestartTest()
        {
            if (testInfo != null)
            {
                DeviceManager.Instance.DestroyAllDevices();
                GameController.CurModeType = GameModeType.EditorTest;
                GameController.GameInit("EditorTest", testInfo, OnTestVictory);
                PlayerController.Instance.CanRoll = true;
                PlayerController.Instance.CanInput = true;
                Selection.IsPause = true;
                hideOnTest.SetActive(false);
            }
        }

        private void OnTestVictory()
        {
            ExitTest();
        }
        #endregion
    }
}
