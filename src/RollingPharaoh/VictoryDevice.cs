using System;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// The goal: the block standing upright on it wins; in any other pose it is floor.
    /// </summary>
    public class VictoryDevice : BaseDevice
    {
        protected override Action Enter(PlayerStatus status)
        {
            if (status == PlayerStatus.Standing)
            {
                PlayerController.Instance.Win();
            }

            return null;
        }
    }
}
