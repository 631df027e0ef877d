/*
 * Keeps the editor's registry of placed DeviceItems under one root object, along with the single
 * victory item and the landing coordinate. CreateDevice retypes the item already at a coordinate,
 * or creates and registers a new one. ToSceneInfo validates the layout through CheckDevices and
 * serialises it. FromSceneInfo clears everything and rebuilds from a saved SceneInfo in two
 * passes, so that targets can be resolved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalrero.Generic;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    public class DeviceManager : Singleton<DeviceManager>
    {
        private Transform devicesRoot;
        private List<DeviceItem> deviceList = new List<DeviceItem>();
        private Coordinate landCoor;
        private DeviceItem victoryItem;

        /// <summary>
        /// The landing point is not a DeviceItem; setting it recreates the pharaoh, places the
        /// player on that coordinate and turns rolling off for editing.
        /// </summary>
        public Coordinate LandCoor
        {
            get
            {
                return landCoor;
            }
            set
            {
                landCoor = value;
                PharaohPrefabManager.CreatePharaoh(null);
                PlayerController.Instance.SetToCoordinate(landCoor);
                PlayerController.Instance.CanRoll = false;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Must run before any CreateDevice call, since new items are parented here.
            devicesRoot = new GameObject("DeviceItems").transform;
        }

        public static DeviceItem CreateDevice(DeviceType targetType, Coordinate coor)
        {
            var item = Instance.Find(coor);
            if (item != null)
            {
                item.ChangeType(targetType);
            }
            else
            {
                item = DeviceItem.CreateItem(targetType, coor);
                if (item != null)
                {
                    item.transform.SetParent(Instance.devicesRoot);
                    Instance.deviceList.Add(item);
                }
            }

            // Only one victory item is kept: placing a victory elsewhere retypes the old one to
            // None, so victory at A then at B leaves A as a None item and tracks B.
            var victory = Instance.victoryItem;
            if (targetType == DeviceType.Victory)
            {
                if (victory != null && victory.CurCoor != coor)
                {
                    victory.ChangeType(DeviceType.None);
                }
                Instance.victoryItem = item;
            }
            else if (item == victory)
            {
                // The victory item was retyped, so no victory point is left.
                Instance.victoryItem = null;
            }

            return item;
        }

        /// <summary>
        /// Returns the first item at coor, or null when no item is registered there.
        /// </summary>
        public DeviceItem Find(Coordinate coor)
        {
            if (deviceList != null && deviceList.Count >= 0)
            {
                return deviceList.Find(item =>
                {
                    return item.CurCoor == coor;
                });
            }
            return null;
        }

        public static void DestroyItem(DeviceItem item)
        {
            Instance.deviceList.Remove(item);
            Destroy(item.gameObject);
        }
        public SceneInfo ToSceneInfo()
        {
            if (!CheckDevices())
            {
                return null;
            }

            // Victory and landing are stored in their own fields, so those items and blank None
            // items are left out of the device array.
            var devices = deviceList.Where(item =>
            {
                return item.CurType != DeviceType.None && item.CurType != DeviceType.Victory &&
                    item.CurType != DeviceType.PlayerLand;
            });
            // victoryItem is non-null here because CheckDevices passed.
            SceneInfo info = new SceneInfo()
            {
                landCoor = landCoor,
                victoryCoor = victoryItem.CurCoor,
                info = devices.Select(item => { return item.ToDeviceInfo(); }).ToArray()
            };
            info.RemoveOffset();
            return info;
        }

        public void FromSceneInfo(SceneInfo info)
        {
            DestroyAllDevices();
            LandCoor = info.landCoor;

            CreateDevice(DeviceType.Victory, info.victoryCoor);

            // The first pass creates every item so all coordinates exist before any target is
            // resolved; skipped types leave a null slot that the second pass ignores.
            int deviceCount = info.info.Length;
            DeviceItem[] deviceItems = new DeviceItem[deviceCount];
            for (int i = 0; i < deviceCount; i++)
            {
                DeviceInfo device = info.info[i];
                DeviceType type = device.type;
                if (type == DeviceType.None || type == DeviceType.PlayerLand || type == DeviceType.Victory)
                {
                    Debug.Log("Unexpected DeviceType! " + type);
                    continue;
                }

                deviceItems[i] = CreateDevice(type, device.coor);
            }
            // The second pass restores statuses and targets; FromDeviceInfo resolves targets
            // through Find, which needs the first pass complete.
            for (int j = 0; j < deviceCount; j++)
            {
                DeviceItem item = deviceItems[j];
                if (item != null)
                {
                    item.FromDeviceInfo(info.info[j]);
                }
            }
        }

        /// <summary>
        /// Also returns the editor selection to SetType mode.
        /// </summary>
        public void DestroyAllDevices()
        {
            deviceList.ForEach(item => { Destroy(item.gameObject); });
            deviceList.Clear();
            Selection.CurModeType = ModeType.SetType;
        }

        /// <summary>
        /// Requires a victory item, a Normal or Fall item at the landing coordinate, and valid
        /// targets on every item. TrueForAll stops at the first failing item, so only its message
        /// appears, and items checked before it may already have had their target lists trimmed.
        /// </summary>
        public bool CheckDevices()
        {
            if (victoryItem == null)
            {
                MessageManager.ShowMessage("没有设置胜利点！", 3);
                return false;
            }

            var landDevice = Find(LandCoor);
            if (landDevice == null || (landDevice.CurType != DeviceType.Normal && landDevice.CurType != DeviceType.Fall))
            {
                MessageManager.ShowMessage("没有设置法老空降点！", 3);
                return false;
            }

            if (!deviceList.TrueForAll(item =>
            {
                return item.CheckTargets();
            }))
            {
                return false;
            }

            return true;
        }
    }
}
