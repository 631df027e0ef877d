/*
 * Static state and level loading for classical mode. CurLevel is the selected level and is saved
 * to PlayerPrefs under LastLevel whenever it changes. StartGame wraps levels above 50 back toward
 * the start, reads the level's byte layout from Resources and builds the map. OpenScene,
 * LoadLastLevel and Restart set the level before loading the game scene asynchronously, so the
 * scene uses the level chosen here.
 */
using Albevo;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// 经典模式代码
    /// </summary>
    public class ClassicalModeOrder
    {
        public static int CurStage
        {
            get
            {
                return StageManager.LevelToStage(curLevel);
            }
        }

        static int curLevel = 1;
        public const string LastLevelKeyName = "LastLevel";
        public static int CurLevel
        {
            get
            {
                return curLevel;
            }
            set
            {
                if (curLevel != value)
                {
                    curLevel = value;
                    SaveLastLevel();
                }
            }
        }

        public static string LayoutDirPath
        {
            get
            {
                return "NewLayout_Byte/";
            }
        }

        public static void StartGame()
        {
            // Levels above 50 wrap, so 51 becomes 1 and 60 becomes 10, while 101 gives 101 % 51 +
            // 1 = 51.
            CurLevel = curLevel > 50 ? (curLevel % 51) + 1 : curLevel;

            SceneInfo mapData = LoadSceneInfo(curLevel);
            SceneMap.CreateMap(mapData);

            TalkingData.OnSceneStart(curLevel);
        }

        public static SceneInfo LoadSceneInfo(int level)
        {
            return LoadSceneInfo(level.ToString());
        }

        public static SceneInfo LoadSceneInfo(string level)
        {
            TextAsset levelLayout = Resources.Load<TextAsset>(LayoutDirPath + level);
            // A missing asset is logged and null is returned; the cast below also yields null when
            // the deserialized object is not a SceneInfo.
            if (levelLayout == null)
            {
                Debug.LogFormat("The TextAsset at {0} is not existed!", LayoutDirPath + level);
                return null;
            }

            return DataSaver.FromBytes(levelLayout.bytes) as SceneInfo;
        }

        static void SaveLastLevel()
        {
            PlayerPrefs.SetInt(LastLevelKeyName, curLevel);
            PlayerPrefs.Save();
        }

        public static int GetLastLevel()
        {
            if (PlayerPrefs.HasKey(LastLevelKeyName))
            {
                return PlayerPrefs.GetInt(LastLevelKeyName);
            }
            else
            {
                // If curLevel is already 1 the setter skips saving, so the key can stay absent
                // after this call.
                CurLevel = 1;
                return CurLevel;
            }
        }
        #region Menu Control
        public static void OpenScene(int level)
        {
            CurLevel = level;
            MySceneManager.LoadGameSceneAsync();
        }

        public static void LoadLastLevel()
        {
            OpenScene(GetLastLevel());
        }

        public static void Restart()
        {
            OpenScene(CurLevel);
        }


        #endregion


        public static string GetCurLevelString(string format = "{0}-{1}")
        {
            // Shows the stage in Roman numerals and the level's position within its stage; with 10
            // levels per stage, level 23 gives ((23-1) % 10) + 1 = 3 as its second part.
            return string.Format(format, MyMathf.ToRomanNumerals(StageManager.LevelToStage(curLevel)), ((curLevel - 1) % StageManager.LevelsPerStage) + 1);
        }
    }
}
