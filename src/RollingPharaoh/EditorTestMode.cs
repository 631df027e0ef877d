/*
 * Game mode for testing maps from the editor: layouts and roll data come from Data paths outside
 * Resources, and the map name is kept exactly as given. A death shows messages, disables input and
 * passes WaitCall a callback that re-enables input and undoes the last move, along with a
 * condition that is true while the active player is not rolling. Victory shows messages and runs
 * the callback given to OnGameInit.
 */
using Dalrero.RollingPharaoh;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class EditorTestMode : GameModeAction
    {
        public override bool IsResources
        {
            get
            {
                return false;
            }
        }
        public override string LayoutDirPath
        {
            get
            {
                return "Data/NewMap/";
            }
        }

        public override string PassRollPath
        {
            get
            {
                return "Data/PassRoll/";
            }
        }

        private string mapName;
        public override string MapName
        {
            get
            {
                return mapName;
            }

            set
            {
                mapName = value;
            }
        }

        public override void OnModeOut()
        {
            SceneMap.Instance.DestroyAllDevices();
        }

        private System.Action onVictoryAction;
        public override void OnGameInit(string newMapName, SceneInfo sceneInfo = null, System.Action onVictory = null)
        {
            MapName = newMapName;
            // Stored first, so a victory reached with null scene data calls this callback.
            onVictoryAction = onVictory;
            if (sceneInfo == null)
            {
                Debug.Log("Null?");
                // With no scene data no map is built and a victory is raised at once.
                GameController.Victory();
            }
            else
            {
                SceneMap.CreateMap(sceneInfo);
            }
        }

        public override void OnPlayerDie(BaseDevice dieReason = null)
        {
            MessageManager.ShowMessage("死掉了？!", 3f);
            MessageManager.ShowMessage("已自动撤销!", 3f);
            // Input stays off until the callback runs, so no new move can begin before the undo.
            PlayerController.Instance.CanInput = false;
            CoroutineFunction.WaitCall(() =>
            {
                PlayerController.Instance.CanInput = true;
                PlayerController.Instance.Undo();
            }, () =>
            {
                return !PlayerController.Active.IsRolling;
            }, 1f);
        }

        public override void OnVictory()
        {
            MessageManager.ShowMessage("测试完成!", 3f);
            MessageManager.ShowMessage("已退回到编辑状态!", 3f);
            // onVictoryAction is null when OnGameInit received no callback.
            if (onVictoryAction != null)
            {
                onVictoryAction();
            }
        }
    }
}
