/*
 * Wraps one editable cell of a level layout: a DeviceItem sits at a grid coordinate, owns a child
 * BaseDevice instantiated from SceneMap prefabs for its current type, and keeps an on/off status
 * plus a list of targets that link it to other items or coordinates. ChangeType and MoveTo drive
 * what is shown, and ChangeTarget edits the target list under per-type limits. ToDeviceInfo and
 * FromDeviceInfo convert the item to and from the DeviceInfo record used for saving. Target
 * lookups go through DeviceManager, so restoring targets only works once every referenced item
 * already exists there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalrero.Generic;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    public class DeviceItem : MonoBehaviour
    {
        private Coordinate curCoor = Coordinate.zero;
        private DeviceType curType;
        private BaseDevice curDevice;

        /// <summary>
        /// Assigning a different type replaces the child device through CurDevice and renames the
        /// GameObject; assigning the same type does nothing, so the existing device is kept.
        /// </summary>
        public DeviceType CurType
        {
            get { return curType; }
            protected set
            {
                if (curType != value)
                {
                    curType = value;
                    // The device is built at CurCoor, so the coordinate must be set before the
                    // first type assignment.
                    CurDevice = CreateDevice(curType, CurCoor, transform);
                    name = curType.ToString();
                }
            }
        }

        /// <summary>
        /// Replacing the device destroys the previous device's GameObject; a null value (types None
        /// or PlayerLand) leaves the item with no visible device.
        /// </summary>
        public BaseDevice CurDevice
        {
            get { return curDevice; }
            protected set
            {
                if (curDevice != value)
                {
                    if (curDevice != null)
                    {
                        Destroy(curDevice.gameObject);
                    }
                    curDevice = value;
                }
            }
        }

        /// <summary>
        /// Setting the coordinate also moves this item's transform, and with it the child device
        /// parented to it.
        /// </summary>
        public Coordinate CurCoor
        {
            get
            {
                return curCoor;
            }
            protected set
            {
                curCoor = value;
                transform.position = curCoor.ToVector3();
            }
        }

        /// <summary>
        /// One link from this item: either another DeviceItem, whose coordinate is read live, or a
        /// fixed coordinate, which Translation items use.
        /// </summary>
        [System.Serializable]
        public class TargetInfo
        {
            /// <summary>
            /// Trigger targets cycle this counter through 0, 1 and 2 when the same lift is picked
            /// again; ToDeviceInfo writes it as FF, TF or FT.
            /// </summary>
            public int status = 0;
            public DeviceItem targetItem = null;
            private Coordinate coor;

            public TargetInfo(DeviceItem p_item)
            {
                targetItem = p_item;
                status = 0;
            }
            public TargetInfo(Coordinate p_coor)
            {
                targetItem = null;
                status = 0;
                coor = p_coor;
            }

            public Coordinate CurCoor
            {
                // An item target follows that item if it moves; a coordinate target stays fixed.
                get { return targetItem != null ? targetItem.CurCoor : coor; }
            }

            public void NextStatus()
            {
                status++;
            }
        }

        /// <summary>
        /// Null until the first ChangeTarget call on a type that accepts targets, and set back to
        /// null when the type accepts none.
        /// </summary>
        private List<TargetInfo> targetsInfo = null;
        public List<TargetInfo> TargetsInfo
        {
            get { return targetsInfo; }
        }

        public bool hasStatus
        {
            get
            {
                // False when there is no device, since null is not an IStatus.
                return (CurDevice is IStatus);
            }
        }

        /// <summary>
        /// Kept on the item itself so it survives type changes and can be reapplied to a freshly
        /// created device.
        /// </summary>
        private bool curStatus = false;
        public bool CurStatus
        {
            get { return curStatus; }
            protected set
            {
                curStatus = value;
                // The value is stored even when the device cannot show it.
                if (hasStatus)
                {
                    (CurDevice as IStatus).ChangeStatus(value);
                }
            }
        }

        /// <summary>
        /// Pushes the stored status onto the device once the component starts.
        /// </summary>
        void Start()
        {
            ChangeStatus(CurStatus);
        }

        /// <summary>
        /// Without ignoreRepeat the move is refused when DeviceManager already has an item at the
        /// target coordinate; the preview item in DeviceTypeMode passes true so it can hover over
        /// occupied cells.
        /// </summary>
        public void MoveTo(Coordinate moveTarget, bool ignoreRepeat = false)
        {
            if (ignoreRepeat || DeviceManager.Instance.Find(moveTarget) == null)
            {
                CurCoor = moveTarget;
            }
        }

        public void ChangeType(DeviceType targetType)
        {
            CurType = targetType;
            // The new device starts in its prefab state, so the stored status is reapplied.
            ChangeStatus(CurStatus);
        }

        /// <summary>
        /// Does nothing for devices without status, so CurStatus is left unchanged for them.
        /// </summary>
        public void ChangeStatus(bool targetStatus)
        {
            if (hasStatus)
            {
                CurStatus = targetStatus;
            }
        }
        /// <summary>
        /// Toggles the status, again only for status-capable devices.
        /// </summary>
        public void ChangeStatus()
        {
            if (hasStatus)
            {
                CurStatus = !CurStatus;
            }
        }

        /// <summary>
        /// Returns null for None, so callers must check the result.
        /// </summary>
        public static DeviceItem CreateItem(DeviceType type, Coordinate coor)
        {
            if (type == DeviceType.None)
            {
                return null;
            }

            DeviceItem item = new GameObject(type.ToString()).AddComponent<DeviceItem>();
            // The coordinate is set before the type because the CurType setter builds the device
            // at CurCoor.
            item.CurCoor = coor;
            item.CurType = type;
            return item;
        }

        /// <summary>
        /// Instantiates the prefab for the type at the coordinate's world position under parent;
        /// None and PlayerLand have no device and give null.
        /// </summary>
        public static BaseDevice CreateDevice(DeviceType type, Coordinate coor, Transform parent)
        {
            if (type == DeviceType.None || type == DeviceType.PlayerLand)
            {
                return null;
            }

            BaseDevice prefab;
            // Victory looks up its prefab by type alone; every other type also passes the
            // coordinate to SceneMap.GetPrefab.
            if (type == DeviceType.Victory)
            {
                prefab = SceneMap.GetPrefab(type);
            }
            else
            {
                prefab = SceneMap.GetPrefab(type, coor);
            }

            BaseDevice obj = Instantiate(prefab, coor.ToVector3(), Quaternion.identity, parent);
            obj.CurCoor = coor;
            return obj;
        }

        /// <summary>
        /// Edits the target list in response to a pick at coor; picking a target already in the
        /// list toggles or cycles it instead of adding a duplicate.
        /// </summary>
        public void ChangeTarget(Coordinate coor)
        {
            // Translation takes a coordinate, not an item, so the list is rebuilt on each call
            // with exactly one entry.
            if (CurType == DeviceType.Translation)
            {
                if (targetsInfo == null)
                {
                    targetsInfo = new List<TargetInfo>();
                }
                else
                {
                    targetsInfo.Clear();
                }

                // A non-adjacent pick falls back to the cell at CurCoor + Coordinate.down, so a
                // Translation item always holds a neighbouring target.
                if (!coor.NeighbourWith(CurCoor))
                {
                    coor = CurCoor + Coordinate.down;
                }
                targetsInfo.Add(new TargetInfo(coor));
                // The forward axis is set to point from the target coordinate toward this item.
                transform.rotation = Quaternion.LookRotation(transform.position - coor.ToVector3(), Vector3.up);

                return;
            }

            var target = DeviceManager.Instance.Find(coor);

            // Types with a limit of 0 lose any existing targets and accept none.
            int maxLength = GetMaxTargetLength(CurType);
            if (maxLength <= 0)
            {
                if (targetsInfo != null)
                {
                    targetsInfo.Clear();
                    targetsInfo = null;
                }
                return;
            }

            if (targetsInfo == null)
            {
                targetsInfo = new List<TargetInfo>();
            }
            else
            {
                // Drops entries whose item is gone or has been retyped to None before the new pick
                // is applied.
                RemoveInvalidTarget(CurType, targetsInfo);
            }

            // Picking an empty cell only runs that cleanup.
            if (target == null)
            {
                return;
            }

            // Trigger items accept only Lift items as targets; other picks are ignored.
            if (CurType == DeviceType.SingleTrigger || CurType == DeviceType.StandTrigger)
            {
                if (target.CurType != DeviceType.Lift)
                {
                    return;
                }
            }

            int index = targetsInfo.FindIndex(item =>
            {
                return item.targetItem == target;
            });
            // For a target already listed, triggers advance its status and drop it on the fourth
            // pick (0, 1, 2, then removed); other types remove it on the second pick.
            if (index >= 0)
            {
                var ti = targetsInfo[index];

                if (CurType == DeviceType.SingleTrigger || CurType == DeviceType.StandTrigger)
                {
                    ti.NextStatus();
                    if (ti.status >= 3)
                    {
                        targetsInfo.RemoveAt(index);
                    }
                }
                else
                {
                    targetsInfo.RemoveAt(index);
                }
            }
            else
            {
                targetsInfo.Add(new TargetInfo(target));
            }

            // New entries are appended, so trimming from the front keeps the latest picks: a Split
            // item holding A and B that picks C ends with B and C.
            RemoveTooMuchTargets(CurType, targetsInfo);
        }

        /// <summary>
        /// Any type not listed gets 0, which ChangeTarget treats as accepting no targets.
        /// </summary>
        public static int GetMaxTargetLength(DeviceType type)
        {
            int result = 0;

            switch (type)
            {
                case DeviceType.Fall:
                    result = 1000;
                    break;
                case DeviceType.SingleTrigger:
                    result = 1000;
                    break;
                case DeviceType.StandTrigger:
                    result = 1000;
                    break;
                case DeviceType.Transfer:
                    result = 1;
                    break;
                case DeviceType.Translation:
                    result = 1;
                    break;
                case DeviceType.Split:
                    result = 2;
                    break;
                default:
                    break;
            }

            return result;
        }

        private static void RemoveInvalidTarget(DeviceType selfType, List<DeviceItem.TargetInfo> targetsInfo)
        {
            if (targetsInfo != null)
            {
                int length = targetsInfo.Count;
                for (int i = length - 1; i >= 0; i--)
                {
                    var ti = targetsInfo[i];
                    // Translation entries hold only a coordinate, so they are never treated as
                    // invalid here.
                    if (selfType != DeviceType.Translation)
                    {
                        if (ti.targetItem == null || ti.targetItem.CurType == DeviceType.None)
                        {
                            targetsInfo.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes entries from the front until the count fits the type's limit; for example, 3
        /// entries with a limit of 2 lose one, and with a limit of 0 all 3 are removed.
        /// </summary>
        private static void RemoveTooMuchTargets(DeviceType selfType, List<DeviceItem.TargetInfo> targetsInfo)
        {
            if (targetsInfo != null)
            {
                int max = DeviceItem.GetMaxTargetLength(selfType);
                int length = targetsInfo.Count;
                if (length >= max)
                {
                    int count = length - max;
                    for (int i = 0; i < count; i++)
                    {
                        targetsInfo.RemoveAt(0);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the save record. Lifts store only their status as T or F. Other types store
        /// target coordinates, and only when CheckTargets accepts them, which may also trim the
        /// list and show a message.
        /// </summary>
        public DeviceInfo ToDeviceInfo()
        {
            DeviceInfo device = new DeviceInfo() { type = CurType, coor = CurCoor };

            if (CurType == DeviceType.Lift)
            {
                device.info = CurStatus ? "T" : "F";
            }
            else
            {
                if (targetsInfo != null)
                {
                    int targetCount = targetsInfo.Count;
                    if (targetCount > 0)
                    {
                        if (CheckTargets(device.type, targetsInfo, device.coor))
                        {
                            var coors = targetsInfo.Select(item => { return item.CurCoor; });
                            device.targets = coors.ToArray();

                            if (device.type == DeviceType.SingleTrigger || device.type == DeviceType.StandTrigger)
                            {
                                // Trigger statuses are written only when at least one is non-zero,
                                // two characters per target in list order; statuses 0 and 2 give
                                // FFFT.
                                if (!targetsInfo.TrueForAll(item => { return item.status == 0; }))
                                {
                                    var statusInfos = targetsInfo.Select(item =>
                                    {
                                        return item.status == 0 ? "FF" :
                                            (item.status == 1 ? "TF" : "FT");
                                    });
                                    var statusStrings = statusInfos.ToArray();
                                    device.info = string.Concat(statusStrings);
                                }
                            }
                        }
                    }
                }
            }

            return device;
        }

        public bool CheckTargets()
        {
            return CheckTargets(CurType, targetsInfo, CurCoor);
        }

        /// <summary>
        /// Validates the list and also edits it, removing invalid and surplus entries first. Each
        /// failing rule shows a message and returns false; a trigger with no targets only shows a
        /// message and still passes.
        /// </summary>
        private static bool CheckTargets(DeviceType selfType, List<DeviceItem.TargetInfo> targetsInfo, Coordinate selfCoor)
        {
            if (selfType != DeviceType.Translation)
            {
                RemoveInvalidTarget(selfType, targetsInfo);
            }
            RemoveTooMuchTargets(selfType, targetsInfo);

            // A null list counts as zero targets.
            int targetCount = targetsInfo != null ? targetsInfo.Count : 0;

            if (selfType == DeviceType.SingleTrigger || selfType == DeviceType.StandTrigger)
            {
                if (targetCount == 0)
                {
                    MessageManager.ShowMessage("按钮机关没有设置目标！", 3);
                }
                else
                {
                    if (!targetsInfo.TrueForAll((item) => { return item.targetItem.CurType == DeviceType.Lift; }))
                    {
                        MessageManager.ShowMessage("按钮机关只能对应升降机关!", 3);
                        return false;
                    }
                }
            }
            if (selfType == DeviceType.Split && targetCount != 2)
            {
                MessageManager.ShowMessage("分裂机关必须设置且只能设置2个目标!", 3);
                return false;
            }
            if (selfType == DeviceType.Transfer && targetCount != 1)
            {
                MessageManager.ShowMessage("传送机关必须设置且只能设置1个目标!", 3);
                return false;
            }
            if (selfType == DeviceType.Translation && targetCount != 1)
            {
                MessageManager.ShowMessage("平移机关必须设置且只能设置1个目标!", 3);
                return false;
            }
            // Reached only with exactly one entry, so reading the first entry is in range.
            if (selfType == DeviceType.Translation)
                if (!targetsInfo[0].CurCoor.NeighbourWith(selfCoor))
                {
                    MessageManager.ShowMessage("平移机关的目标必须与其相邻!", 3);
                    return false;
                }
            return true;
        }

        /// <summary>
        /// Rebuilds state from a saved record by replaying ChangeTarget, which resolves each
        /// coordinate through DeviceManager, so the items at those coordinates must already exist.
        /// </summary>
        public void FromDeviceInfo(DeviceInfo deviceInfo)
        {
            DeviceType type = deviceInfo.type;
            if (type == DeviceType.Lift)
            {
                // Any value other than T, including null, gives false.
                CurStatus = deviceInfo.info == "T";
            }
            else
            {
                if (deviceInfo.targets != null)
                {
                    if (deviceInfo.targets.Length > 0)
                    {
                        if (type == DeviceType.SingleTrigger || type == DeviceType.StandTrigger)
                        {
                            if (!string.IsNullOrEmpty(deviceInfo.info))
                            {
                                // Each two-character code maps back to a status; unknown codes map
                                // to 0.
                                var strArray = SplitString(deviceInfo.info, 2);
                                var statuses = strArray.Select(statusStr =>
                                {
                                    return statusStr == "TF" ? 1 : (statusStr == "FT" ? 2 : 0);
                                });
                                int index = 0;
                                foreach (var i in statuses)
                                {
                                    // A status of i needs i + 1 calls: the first adds the target
                                    // at status 0 and each further call advances it, so TF (status
                                    // 1) replays two picks. The index walks the targets in the
                                    // same order the codes were written.
                                    for (int j = 0; j <= i; j++)
                                    {
                                        ChangeTarget(deviceInfo.targets[index]);
                                    }
                                    index++;
                                }
                            }
                            else
                            {
                                Array.ForEach<Coordinate>(deviceInfo.targets, (item) =>
                                {
                                    ChangeTarget(item);
                                });
                            }
                        }
                        else
                        {
                            Array.ForEach<Coordinate>(deviceInfo.targets, (item) =>
                            {
                                ChangeTarget(item);
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cuts s into whole groups of groupSize characters and drops a trailing remainder, so FFT
        /// with size 2 gives the single element FF. Null or empty input, or a non-positive size,
        /// gives null.
        /// </summary>
        public static string[] SplitString(string s, int groupSize)
        {
            if (string.IsNullOrEmpty(s) || groupSize <= 0)
            {
                return null;
            }
            var len = s.Length;
            int n = len / groupSize;
            string[] ss = new string[n];
            for (int i = 0; i < n; i++)
            {
                ss[i] = s.Substring(i * groupSize, groupSize);
            }
            return ss;
        }
    }
}
