/*
 * Game mode for classical levels: layouts come from Resources, and the map name is the current
 * level number held by ClassicalModeOrder. OnGameInit builds the level either from its stored
 * layout or from scene data passed in. Death, resurrection and victory are forwarded to
 * PlayerController, GameController and VictoryMenu.
 */
using Dalrero.RollingPharaoh;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class ClassicalMode : GameModeAction
    {
        public override bool IsResources
        {
            get
            {
                return true;
            }
        }

        public const string LastLevelKeyName = "LastLevel";
        public const string LayoutPath = "NewLayout_Byte/";

        public override string LayoutDirPath
        {
            get
            {
                return LayoutPath;
            }
        }

        public override string PassRollPath
        {
            get
            {
                return "PassRoll/";
            }
        }

        public override string MapName
        {
            get
            {
                return ClassicalModeOrder.CurLevel.ToString();
            }

            set
            {
                int tmpLevel;
                // A name that is not a number falls back to level 1, so "abc" selects 1 while "12"
                // selects 12; the last level is saved whenever it changes.
                if (int.TryParse(value, out tmpLevel))
                {
                    ClassicalModeOrder.CurLevel = tmpLevel;
                }
                else
                {
                    ClassicalModeOrder.CurLevel = 1;
                }
            }
        }

        public override void OnModeOut()
        {
            SceneMap.Instance.DestroyAllDevices();
        }

        public override void OnGameInit(string newMapName, SceneInfo sceneInfo = null, System.Action onVictory = null)
        {
            // Set before loading so that StartGame reads the requested level.
            MapName = newMapName;
            if (sceneInfo == null)
            {
                ClassicalModeOrder.StartGame();
            }
            else
            {
                SceneMap.CreateMap(sceneInfo);
            }
        }

        public override void OnPlayerDie(BaseDevice dieReason = null)
        {
            // 人物死亡后所做的事情
            PlayerController.Instance.Die(dieReason);
        }

        public override void OnPlayerResurrect()
        {
            PlayerController.Instance.Resurrect();
        }

        /// <summary>
        /// Refusing resurrection restarts the level, then reports the exit and the refusal with the
        /// level, the roll steps and the timer value.
        /// </summary>
        public override void OnRefuseResurrect()
        {
            GameController.Restart();
            TalkingData.OnSceneExit(ClassicalModeOrder.CurLevel, "Die");
            TalkingData.OnRefuseResurgence(ClassicalModeOrder.CurLevel, PlayerController.Instance.RollStep, PassTimer.Instance.CurTime);
        }

        public override void OnVictory()
        {
            VictoryMenu.Victory();
        }
    }
}
