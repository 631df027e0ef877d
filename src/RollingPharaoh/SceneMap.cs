using System.Collections.Generic;
using Dalrero.Generic;
using Dalrero.RollingPharaoh.LayoutEditor;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// The board of the current level. Its own transform is the map root: the devices and the
    /// pharaoh are built under it, and its position, rotation and scale place the grid in the
    /// world.
    /// </summary>
    public class SceneMap : Singleton<SceneMap>
    {
        /// <summary>
        /// Device prefabs are "Devices/" plus the type name in Resources, e.g. "Devices/Lift".
        /// </summary>
        public const string PrefabDir = "Devices/";

        /// <summary>
        /// Opened when the pharaoh has fallen, closed when it is resurrected.
        /// </summary>
        [SerializeField]
        private GameObject dieMenu;

        private readonly Dictionary<Coordinate, BaseDevice> devices = new Dictionary<Coordinate, BaseDevice>();

        private readonly List<DeviceType> deviceTypeList = new List<DeviceType>();

        private Coordinate mapSize;

        public static Transform RootTransform
        {
            get { return Instance.transform; }
        }

        /// <summary>
        /// The root's world scale: a cell is Coordinate.CellSize × RootScale wide.
        /// </summary>
        public static float RootScale
        {
            get { return RootTransform.lossyScale.x; }
        }

        public static Vector3 RootPosition
        {
            get { return RootTransform.position; }
        }

        /// <summary>
        /// Cells from the lowest to the highest x and y in use.
        /// </summary>
        public Coordinate MapSize
        {
            get { return mapSize; }
        }

        /// <summary>
        /// The device types of the level, each once, in the order of the level file.
        /// </summary>
        public List<DeviceType> DeviceTypeList
        {
            get { return deviceTypeList; }
        }

        public GameObject DieMenu
        {
            get { return dieMenu; }
        }

        /// <summary>
        /// Builds the level: the goal first, then the devices (a device on the goal's cell
        /// replaces it, as in the layout editor), then lands the pharaoh on the start cell.
        /// </summary>
        public static void CreateMap(SceneInfo sceneInfo)
        {
            SceneMap map = Instance;
            map.DestroyAllDevices();
            map.AddDevice(DeviceType.Victory, sceneInfo.victoryCoor);

            Coordinate min = Coordinate.Min(sceneInfo.landCoor, sceneInfo.victoryCoor);
            Coordinate max = Coordinate.Max(sceneInfo.landCoor, sceneInfo.victoryCoor);
            BaseDevice[] built = new BaseDevice[sceneInfo.info.Length];
            for (int i = 0; i < built.Length; i++)
            {
                DeviceInfo deviceInfo = sceneInfo.info[i];
                built[i] = map.AddDevice(deviceInfo.type, deviceInfo.coor);
                if (built[i] != null)
                {
                    min = Coordinate.Min(min, deviceInfo.coor);
                    max = Coordinate.Max(max, deviceInfo.coor);
                    if (!map.deviceTypeList.Contains(deviceInfo.type))
                    {
                        map.deviceTypeList.Add(deviceInfo.type);
                    }
                }
            }

            // Links are read once every device exists.
            for (int i = 0; i < built.Length; i++)
            {
                if (built[i] != null)
                {
                    built[i].Init(sceneInfo.info[i]);
                }
            }

            map.mapSize = max - min + new Coordinate(1, 1);
            PlayerController pharaoh = PharaohPrefabManager.CreatePharaoh(RootTransform);
            pharaoh.LandTo(sceneInfo.landCoor);
        }

        public static BaseDevice GetPrefab(DeviceType type)
        {
            return Resources.Load<BaseDevice>(PrefabDir + type);
        }

        /// <summary>
        /// Every cell of a type shares one look here.
        /// </summary>
        public static BaseDevice GetPrefab(DeviceType type, Coordinate coor)
        {
            return GetPrefab(type);
        }

        public BaseDevice GetDevice(Coordinate coor)
        {
            BaseDevice device;
            return devices.TryGetValue(coor, out device) ? device : null;
        }

        /// <summary>
        /// Removes the level's devices; the pharaoh stays.
        /// </summary>
        public void DestroyAllDevices()
        {
            foreach (BaseDevice device in devices.Values)
            {
                Destroy(device.gameObject);
            }

            devices.Clear();
            deviceTypeList.Clear();
            mapSize = Coordinate.zero;
        }

        private BaseDevice AddDevice(DeviceType type, Coordinate coor)
        {
            BaseDevice device = DeviceItem.CreateDevice(type, coor, transform);
            if (device != null)
            {
                BaseDevice old = GetDevice(coor);
                if (old != null)
                {
                    Destroy(old.gameObject);
                }

                devices[coor] = device;
            }

            return device;
        }
    }
}
