/*
 * Mode that loads layouts from Resources and keeps its map name as the level number in
 * ClassicalModeOrder.CurLevel.
 */
namespace Dalrero.RollingPharaoh
{
    public class MoreMapMode : GameModeAction
    {
        public override bool IsResources { get { return true; } }
        public override string LayoutDirPath { get { return "ScenesLayout_Bytes/"; } }
        public override string PassRollPath { get { return "PassRoll/"; } }
        public override string MapName
        {
            get { return ClassicalModeOrder.CurLevel.ToString(); }
            set
            {
                // A non-numeric name resets the level to 1; "5" sets it to 5, and reading MapName
                // back gives "5".
                int level;
                if (int.TryParse(value, out level)) ClassicalModeOrder.CurLevel = level;
                else ClassicalModeOrder.CurLevel = 1;
            }
        }
    }
}
