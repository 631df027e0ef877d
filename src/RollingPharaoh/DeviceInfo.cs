using System;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// One device of a level file. info: a Lift's start status ("T" raised, "F" lowered), or for a
    /// trigger two letters per target ("TF" only raises, "FT" only lowers, "FF" toggles).
    /// targets may be null.
    /// </summary>
    [Serializable]
    public class DeviceInfo
    {
        public DeviceType type;
        public Coordinate coor;
        public string info;
        public Coordinate[] targets;
    }
}
