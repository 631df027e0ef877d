/*
 * Backs one grid cell in the level editor. The button holds a device's type, its position, an
 * on/off flag, the cells it targets and, for triggers, a per-target limit; it loads these from a
 * DeviceInfo and writes them back out. Clicks are handed to SceneEditor.DoForDeviceButton. The
 * show/hide methods all recolour the same Image, so whichever was called last decides the colour:
 * red or green for the flag, yellow as a target, blue when selected, white to clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
    public class DeviceButton : MonoBehaviour
    {
        /// <summary>
        /// The Button, Text and Image are fetched once in Awake from this object (the Text from a
        /// child), so each must exist before any other member runs.
        /// </summary>
        private Button button;

        private Text text;

        private Image image;

        /// <summary>
        /// Holds a lift's on/off state. It is loaded from and saved as info "T" or "F", and drawn
        /// red when true and green when false.
        /// </summary>
        private bool boolValue;

        private DeviceType type;

        private Coordinate coordinate;

        /// <summary>
        /// Targets sit in the same frame as coordinate. Their order matters because a trigger's
        /// info letters line up with it pair by pair.
        /// </summary>
        private List<Coordinate> targetCoordinate = new List<Coordinate>();

        /// <summary>
        /// Maps a target to its limit. A missing key means no limit, which is written as "FF".
        /// </summary>
        private Dictionary<Coordinate, TwoBool> liftCtrlDic;

        public DeviceType DType => type;

        public Coordinate DCoordinate => coordinate;

        private void Awake()
        {
            button = GetComponent<Button>();
            text = GetComponentInChildren<Text>();
            image = GetComponent<Image>();
            button.onClick.AddListener(OnButtonClicked);
        }

        public void UpdateUI()
        {
            text.text = type.ToString();
        }

        public void Init(Coordinate coor)
        {
            coordinate = coor;
        }

        public void Init(DeviceInfo dInfo, Coordinate minCoor)
        {
            type = dInfo.type;
            // Only an info of exactly "T" sets the flag. Null, "F" and any trigger's letter string
            // all leave it false.
            boolValue = dInfo.info == "T";
            // Both the position and each target are shifted by minCoor, so the layout's lowest
            // corner becomes the origin. ToDeviceInfo later writes the shifted values as they
            // stand.
            coordinate = dInfo.coor - minCoor;
            // Null targets mean none, which matches ToDeviceInfo writing null for an empty list.
            if (dInfo.targets != null)
            {
                Array.ForEach(dInfo.targets, delegate (Coordinate item)
                {
                    targetCoordinate.Add(item - minCoor);
                });
            }

            // Only a trigger's info holds two letters per target, as ToDeviceInfo writes them.
            if ((type != DeviceType.SingleTrigger && type != DeviceType.StandTrigger) || dInfo.info == null)
            {
                return;
            }

            liftCtrlDic = new Dictionary<Coordinate, TwoBool>();
            for (int i = 0; i < targetCoordinate.Count; i++)
            {
                // Pair i belongs to target i. For example, targets [A, B] with info "FFTF" leave A
                // without an entry and give B onlyTrue.
                string letters = dInfo.info.Substring(i * 2, 2);
                switch (letters)
                {
                    case "FF":
                        break;
                    case "TF":
                        liftCtrlDic.Add(targetCoordinate[i], new TwoBool(tBool: true, fBool: false));
                        break;
                    case "FT":
                        liftCtrlDic.Add(targetCoordinate[i], new TwoBool(tBool: false, fBool: true));
                        break;
                    default:
                        Debug.LogError(letters + "?");
                        break;
                }
            }
        }

        public void OnButtonClicked()
        {
            Debug.Log("OnButtonClicked " + coordinate.ToString());
            SceneEditor.DoForDeviceButton(this);
        }

        public void ChangeType(DeviceType newType)
        {
            type = newType;
            UpdateUI();
        }

        public void ChangeStatus()
        {
            boolValue = !boolValue;
            ShowStatus();
        }

        public void ShowStatus()
        {
            image.color = (boolValue ? Color.red : Color.green);
        }

        public void HideStatus()
        {
            image.color = Color.white;
        }

        public void ShowTargetCoors()
        {
            SceneEditor.ShowTargetCoors(targetCoordinate);
        }

        public void HideTargetCoors()
        {
            SceneEditor.HideTargetCoors(targetCoordinate);
        }

        public void ShowAsTarget()
        {
            image.color = Color.yellow;
        }

        public void HideFromTarget()
        {
            image.color = Color.white;
        }

        public void OnSelected()
        {
            image.color = Color.blue;
        }

        public void OnDeselect()
        {
            image.color = Color.white;
        }

        /// <summary>
        /// Acts only on Lift-type buttons. Exactly one of the two flags must be set: both set logs
        /// an error, and neither set returns without touching any entry already stored for
        /// liftCoor.
        /// </summary>
        public void ChangeLiftStatus(Coordinate liftCoor, bool onlyTrue, bool onlyFalse)
        {
            if (type != DeviceType.Lift)
            {
                return;
            }

            if (onlyTrue)
            {
                if (onlyFalse)
                {
                    Debug.LogError("Error");
                    return;
                }
            }
            else if (!onlyFalse)
            {
                return;
            }

            if (liftCtrlDic == null)
            {
                liftCtrlDic = new Dictionary<Coordinate, TwoBool>();
            }

            if (liftCtrlDic.ContainsKey(liftCoor))
            {
                liftCtrlDic[liftCoor] = new TwoBool(onlyTrue, onlyFalse);
            }
            else
            {
                liftCtrlDic.Add(liftCoor, new TwoBool(onlyTrue, onlyFalse));
            }
        }

        /// <summary>
        /// Toggles whether targetCoor is a target. Removing a target keeps its liftCtrlDic entry,
        /// but ToDeviceInfo only reads entries for current targets, so that entry is never written.
        /// </summary>
        public void AddOrRemove(Coordinate targetCoor)
        {
            if (targetCoordinate.Contains(targetCoor))
            {
                targetCoordinate.Remove(targetCoor);
            }
            else
            {
                targetCoordinate.Add(targetCoor);
            }
        }

        public DeviceInfo ToDeviceInfo()
        {
            DeviceInfo deviceInfo = new DeviceInfo();
            // Only a Lift gets "T"/"F" here. Triggers overwrite info below, and every other type
            // saves null.
            deviceInfo.info = ((type == DeviceType.Lift) ? (boolValue ? "T" : "F") : null);
            deviceInfo.type = type;
            deviceInfo.coor = coordinate;
            deviceInfo.targets = ((targetCoordinate.Count > 0) ? targetCoordinate.ToArray() : null);
            bool hasLimit = false;
            if (type == DeviceType.SingleTrigger || type == DeviceType.StandTrigger)
            {
                // Writes two letters per target in list order, onlyTrue first and then onlyFalse.
                // For example, targets [A, B] where only B is onlyFalse give "FFFT". If no target
                // has an entry, info is null instead of a string of "FF" pairs.
                string letters = string.Empty;
                foreach (Coordinate item in targetCoordinate)
                {
                    if (liftCtrlDic != null && liftCtrlDic.ContainsKey(item))
                    {
                        TwoBool twoBool = liftCtrlDic[item];
                        letters += (twoBool.onlyTrue ? "T" : "F");
                        letters += (twoBool.onlyFalse ? "T" : "F");
                        hasLimit = true;
                    }
                    else
                    {
                        letters += "FF";
                    }
                }

                deviceInfo.info = (hasLimit ? letters : null);
            }

            return deviceInfo;
        }

        /// <summary>
        /// With no stored entry, both toggles are turned off.
        /// </summary>
        public void ShowLiftOnlyBool(Coordinate targetCoor, Toggle onlyTrueToggle, Toggle onlyFalseToggle)
        {
            bool onlyTrue = false;
            bool onlyFalse = false;
            if (liftCtrlDic != null && liftCtrlDic.ContainsKey(targetCoor))
            {
                TwoBool twoBool = liftCtrlDic[targetCoor];
                onlyTrue = twoBool.onlyTrue;
                onlyFalse = twoBool.onlyFalse;
            }

            onlyTrueToggle.isOn = onlyTrue;
            onlyFalseToggle.isOn = onlyFalse;
        }

        /// <summary>
        /// Uses the same rules as ChangeLiftStatus but reads the flags from the toggles and skips
        /// the Lift type check.
        /// </summary>
        public void SetLiftOnlyBool(Coordinate liftCoor, Toggle onlyTrueToggle, Toggle onlyFalseToggle)
        {
            bool onlyTrue = onlyTrueToggle.isOn;
            bool onlyFalse = onlyFalseToggle.isOn;
            if (onlyTrue)
            {
                if (onlyFalse)
                {
                    Debug.LogError("Error");
                    return;
                }
            }
            else if (!onlyFalse)
            {
                return;
            }

            if (liftCtrlDic == null)
            {
                liftCtrlDic = new Dictionary<Coordinate, TwoBool>();
            }

            if (liftCtrlDic.ContainsKey(liftCoor))
            {
                liftCtrlDic[liftCoor] = new TwoBool(onlyTrue, onlyFalse);
            }
            else
            {
                liftCtrlDic.Add(liftCoor, new TwoBool(onlyTrue, onlyFalse));
            }
        }

        /// <summary>
        /// Every path that stores one of these keeps at most one of the two flags true: Init only
        /// adds "TF" or "FT", and both setters reject the case where both are set.
        /// </summary>
        public class TwoBool
        {
            public bool onlyTrue;

            public bool onlyFalse;

            public TwoBool(bool tBool, bool fBool)
            {
                onlyTrue = tBool;
                onlyFalse = fBool;
            }
        }
    }
}
