using System;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// One level layout, stored with BinaryFormatter in the level files: keep the field names.
    /// </summary>
    [Serializable]
    public class SceneInfo
    {
        public Coordinate landCoor;
        public Coordinate victoryCoor;
        public DeviceInfo[] info;

        /// <summary>
        /// Moves every coordinate, targets included, so that the smallest x and the smallest y of
        /// the start, the goal and the devices become 0.
        /// </summary>
        public void RemoveOffset()
        {
            Coordinate min = Coordinate.Min(landCoor, victoryCoor);
            foreach (DeviceInfo device in info)
            {
                min = Coordinate.Min(min, device.coor);
            }

            landCoor -= min;
            victoryCoor -= min;
            foreach (DeviceInfo device in info)
            {
                device.coor -= min;
                if (device.targets != null)
                {
                    for (int i = 0; i < device.targets.Length; i++)
                    {
                        device.targets[i] -= min;
                    }
                }
            }
        }
    }
}
