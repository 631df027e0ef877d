namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A device with an on/off state that the layout editor can set.
    /// </summary>
    public interface IStatus
    {
        void ChangeStatus(bool status);
    }
}
