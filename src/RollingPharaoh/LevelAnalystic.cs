/*
 * Keeps per-level play statistics: it listens to GameController's level start, death and victory
 * events, adds the time since the previous event to a LevelPlayData stored per level name under
 * Data/LevelPlay/, and reports a pass through TalkingData. Once a level is saved as passed, its
 * record stops changing.
 */
using Albevo;
using System;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    [System.Serializable]
    public class LevelPlayData
    {
        public bool isPass = false;
        public float totalTime = 0;
        /// <summary>
        /// A count of deaths, not a time.
        /// </summary>
        public int deathTime = 0;
    }

    /// <summary>
    /// 记录一些关卡统计东西
    /// </summary>
    public class LevelAnalystic:MonoBehaviour
    {
        const string LevelPlayDataPath = "Data/LevelPlay/";
        float startTime;
        void Awake()
        {
            // The events are static, so OnDestroy must remove these handlers or they keep firing
            // on the destroyed component.
            GameController.onLevelStart += OnLevelStart;
            GameController.onDeath += OnDeath;
            GameController.onVictory += OnVictory;
        }
        void OnDestroy()
        {
            GameController.onLevelStart -= OnLevelStart;
            GameController.onDeath -= OnDeath;
            GameController.onVictory -= OnVictory;
        }

        public void OnLevelStart(LevelInfo levelInfo)
        {
            Debug.Log("OnLevelStart "+levelInfo.levelName);
            startTime = Time.time;
        }

        public void OnDeath(LevelInfo levelInfo)
        {
            Debug.Log("OnDeath "+levelInfo.levelName);
            Save(levelInfo.levelName, Time.time - startTime, 1);
            // Each death or victory restarts the clock, so every attempt's time is counted once in
            // the level total.
            startTime = Time.time;
        }

        public void OnVictory(LevelInfo levelInfo)
        {
            Debug.Log("OnVictory "+levelInfo.levelName);
            Save(levelInfo.levelName, Time.time - startTime, 0,true);
            startTime = Time.time;
        }

        static void Save(string levelName, float timeAdded, int deathAdded,bool isPass=false)
        {
            var playData = Load(levelName);
            if (playData == null)
            {
                playData = new LevelPlayData();
            }
            else
            {
                // A passed level keeps its totals; later deaths and wins are neither added nor
                // reported.
                if (playData.isPass)
                {
                    return;
                }
            }
            if (isPass)
            {
                playData.isPass = isPass;
            }
            if (timeAdded > 0)
            {
                playData.totalTime += timeAdded;
            }
            if (deathAdded > 0)
            {
                playData.deathTime += deathAdded;
            }
            string dataPath = LevelPlayDataPath + levelName;
            DataSaver.SaveData(playData, dataPath);
            // Reported after saving, with totals that include this final attempt.
            if (isPass)
            {
                TalkingData.OnPassLevel(levelName, playData);
            }
        }

        /// <summary>
        /// Null when the level has no saved file; Save then starts a fresh record.
        /// </summary>
        static LevelPlayData Load(string levelName)
        {
            string dataPath = LevelPlayDataPath + levelName;
            if (DataSaver.ExistsFile(dataPath))
            {
                return DataSaver.LoadData<LevelPlayData>(dataPath);
            }
            return null;
        }
    }
}
