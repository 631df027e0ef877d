using System;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Plain floor: holds the block in any pose.
    /// </summary>
    public class NormalDevice : BaseDevice
    {
        protected override Action Enter(PlayerStatus status)
        {
            return null;
        }
    }
}
