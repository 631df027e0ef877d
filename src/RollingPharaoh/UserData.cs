using Albevo;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// The player's level records, kept in PlayerPrefs as JSON. Levels are 1-based; a level
    /// outside 1..50 has no record.
    /// </summary>
    public static class UserData
    {
        const string DataKeyName = "UserData_Data";

        /// <summary>
        /// Read from PlayerPrefs on each access, so it always matches what is stored. Nothing
        /// stored reads as an empty string, which gives no data.
        /// </summary>
        public static UserSaveData Data
        {
            get
            {
                return DataSaver.FromJson<UserSaveData>(PlayerPrefs.GetString(DataKeyName)) ?? new UserSaveData();
            }
        }

        public static int GetTotalStars()
        {
            return Data.GetTotalStars();
        }

        public static int GetBestStar(int level)
        {
            return HasRecord(level) ? Data.bestStars[level - 1] : 0;
        }

        public static int GetPassStep(int level)
        {
            return HasRecord(level) ? Data.bestSteps[level - 1] : 0;
        }

        /// <summary>
        /// The best time in milliseconds.
        /// </summary>
        public static int GetPassTime(int level)
        {
            return HasRecord(level) ? Data.bestTimes[level - 1] : 0;
        }

        /// <summary>
        /// Keeps the best of each record: more stars, fewer steps, a shorter time (ms).
        /// </summary>
        public static void SetPassData(int level, int stars, int steps, int time)
        {
            if (!HasRecord(level))
            {
                return;
            }
            UserSaveData data = Data;
            int index = level - 1;
            bool isFirstPass = data.bestStars[index] <= 0;
            if (stars > data.bestStars[index])
            {
                data.bestStars[index] = stars;
            }
            if (isFirstPass || steps < data.bestSteps[index])
            {
                data.bestSteps[index] = steps;
            }
            if (isFirstPass || time < data.bestTimes[index])
            {
                data.bestTimes[index] = time;
            }
            PlayerPrefs.SetString(DataKeyName, DataSaver.ToJson(data));
            PlayerPrefs.Save();
        }

        static bool HasRecord(int level)
        {
            return level >= 1 && level <= UserSaveData.LevelCount;
        }
    }
}
