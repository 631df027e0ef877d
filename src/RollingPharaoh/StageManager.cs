namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Ten stages of five levels. Stage n opens with (n - 1) * 10 stars in total.
    /// </summary>
    public static class StageManager
    {
        public const int LevelsPerStage = 5;
        public const int StarsPerStage = 10;

        /// <summary>
        /// The 1-based stage chosen on the select scene.
        /// </summary>
        public static int CurStage { get; set; } = 1;

        /// <summary>
        /// Levels 1-5 give 1, 6-10 give 2.
        /// </summary>
        public static int LevelToStage(int level)
        {
            return (level + LevelsPerStage - 1) / LevelsPerStage;
        }

        public static int GetStageUnlockStar(int stage)
        {
            return (stage - 1) * StarsPerStage;
        }

        public static bool CanStageOpen(int stageIndex)
        {
            return UserData.GetTotalStars() >= GetStageUnlockStar(stageIndex);
        }
    }
}
