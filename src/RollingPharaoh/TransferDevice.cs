using System;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A teleporter: the block standing upright on it is sent to its target cell.
    /// </summary>
    public class TransferDevice : BaseDevice
    {
        protected override Action Enter(PlayerStatus status)
        {
            if (status == PlayerStatus.Standing && Targets != null && Targets.Length > 0)
            {
                PlayerController.Instance.Transfer(CurCoor, Targets[0]);
            }

            return null;
        }
    }
}
