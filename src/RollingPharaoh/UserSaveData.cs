using System;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// The player's records per level (index = level - 1): best stars, fewest steps and best time
    /// in milliseconds. A level counts as passed when it has at least one star.
    /// </summary>
    [Serializable]
    public class UserSaveData
    {
        public const int LevelCount = 50;

        public int[] bestStars = new int[LevelCount];
        public int[] bestSteps = new int[LevelCount];
        public int[] bestTimes = new int[LevelCount];

        public int GetTotalStars()
        {
            int total = 0;
            for (int i = 0; i < LevelCount; i++)
            {
                total += bestStars[i];
            }
            return total;
        }

        /// <summary>
        /// The fewest steps of every passed level added up.
        /// </summary>
        public int GetTotalSteps()
        {
            int total = 0;
            for (int i = 0; i < LevelCount; i++)
            {
                if (bestStars[i] > 0)
                {
                    total += bestSteps[i];
                }
            }
            return total;
        }

        /// <summary>
        /// The highest passed level, 0 before any pass.
        /// </summary>
        public int GetMaxPassLevel()
        {
            for (int i = LevelCount - 1; i >= 0; i--)
            {
                if (bestStars[i] > 0)
                {
                    return i + 1;
                }
            }
            return 0;
        }
    }
}
