namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A switch only the block standing upright presses; the links work as a SingleTrigger's.
    /// </summary>
    public class StandTriggerDevice : SingleTriggerDevice
    {
        protected override bool CanPress(PlayerStatus status)
        {
            return status == PlayerStatus.Standing;
        }
    }
}
