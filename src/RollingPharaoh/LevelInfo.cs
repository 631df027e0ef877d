/*
 * Describes a classical-mode level by name only. CurLevel builds a new object on each read, named
 * with the current level number as text, so later level changes do not alter a result already
 * read.
 */
namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// 经典模式关卡信息
    /// </summary>
    public class LevelInfo
    {
        /// <summary>
        /// 关卡名字
        /// </summary>
        public string levelName
        {
            get;
            set;
        }

        /// <summary>
        /// 当前关卡
        /// </summary>
        public static LevelInfo CurLevel
        {
            get
            {
                return new LevelInfo
                {
                    levelName = ClassicalModeOrder.CurLevel.ToString()
                };
            }
        }
    }
}
