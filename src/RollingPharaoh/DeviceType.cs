namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Stored by number in level files and guide-page saves: keep the order.
    /// </summary>
    public enum DeviceType
    {
        None,
        Normal,
        Fall,
        Lift,
        SingleTrigger,
        StandTrigger,
        Transfer,
        Translation,
        Split,
        Victory,
        /// <summary>
        /// The start cell; it has no device object.
        /// </summary>
        PlayerLand,
    }
}
