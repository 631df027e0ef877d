namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A device that can be switched off; switched off it is no floor.
    /// </summary>
    public interface IMachine
    {
        bool CurStatus { get; }
    }
}
