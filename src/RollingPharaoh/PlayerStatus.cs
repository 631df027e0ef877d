namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// The pose of a block as the devices under it see it.
    /// </summary>
    public enum PlayerStatus
    {
        Standing,
        Lying,
        Split,
    }
}
