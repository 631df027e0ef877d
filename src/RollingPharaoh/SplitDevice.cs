using System;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A splitter: the block standing upright on it splits into two halves on its two targets.
    /// </summary>
    public class SplitDevice : BaseDevice
    {
        protected override Action Enter(PlayerStatus status)
        {
            if (status == PlayerStatus.Standing && Targets != null && Targets.Length >= 2)
            {
                PlayerController.Instance.Split(CurCoor, Targets[0], Targets[1]);
            }

            return null;
        }
    }
}
