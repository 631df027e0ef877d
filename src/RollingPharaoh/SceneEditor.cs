using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalrero.RollingPharaoh.LayoutEditor;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// The layout editor under its old name, for the button grid: DeviceTypeButton picks the
    /// type to place, EditorModeButton the mode, and a DeviceButton click is a tap on its cell
    /// that the button then shows.
    /// </summary>
    public static class SceneEditor
    {
        private static DeviceType curDeviceType;

        /// <summary>
        /// The button whose targets are shown; set by a click in select mode.
        /// </summary>
        private static DeviceButton selectedButton;

        /// <summary>
        /// Picking a type also switches to placing it.
        /// </summary>
        public static DeviceType CurDeviceType
        {
            get { return curDeviceType; }
            set
            {
                curDeviceType = value;
                Selection.CurModeType = ModeType.SetType;
                ((DeviceTypeMode)Selection.CurModeAction).SelectedType = value;
            }
        }

        public static ModeType CurMode
        {
            get { return Selection.CurModeType; }
            set { Selection.CurModeType = value; }
        }

        /// <summary>
        /// Taps the button's cell in the current mode, then shows the result on the buttons:
        /// the placed type, a lift's flipped status, the selection and the selected item's
        /// targets.
        /// </summary>
        public static void DoForDeviceButton(DeviceButton button)
        {
            var coor = button.DCoordinate;
            if (selectedButton != null)
            {
                selectedButton.HideTargetCoors();
            }
            Selection.CurModeAction.OnTouchDown(coor);
            Selection.CurModeAction.OnTouchUp(coor);

            switch (CurMode)
            {
                case ModeType.SetType:
                    button.ChangeType(CurDeviceType);
                    break;
                case ModeType.Status:
                    if (button.DType == DeviceType.Lift)
                    {
                        button.ChangeStatus();
                    }
                    break;
                case ModeType.Select:
                    if (selectedButton != null)
                    {
                        selectedButton.OnDeselect();
                    }
                    selectedButton = button;
                    button.OnSelected();
                    break;
            }

            if (selectedButton != null && (CurMode == ModeType.Select || CurMode == ModeType.Targets))
            {
                CopyTargets(selectedButton);
                selectedButton.ShowTargetCoors();
            }
        }

        /// <summary>
        /// Marks the buttons on the cells and redraws the tags of the selected item.
        /// </summary>
        public static void ShowTargetCoors(List<Coordinate> coors)
        {
            foreach (var button in Object.FindObjectsOfType<DeviceButton>())
            {
                if (coors.Contains(button.DCoordinate))
                {
                    button.ShowAsTarget();
                }
            }
            TargetTagsManager.Instance.ShowTags();
        }

        public static void HideTargetCoors(List<Coordinate> coors)
        {
            foreach (var button in Object.FindObjectsOfType<DeviceButton>())
            {
                if (coors.Contains(button.DCoordinate))
                {
                    button.HideFromTarget();
                }
            }
            TargetTagsManager.Instance.HideTags();
        }

        /// <summary>
        /// Gives the button the targets of the active item, which the item's rules (lifts only,
        /// how many) have already settled.
        /// </summary>
        static void CopyTargets(DeviceButton button)
        {
            var item = TargetTagsManager.Instance.ActiveItem;
            var targets = item != null && item.TargetsInfo != null
                ? item.TargetsInfo.Select(info => info.CurCoor).ToList()
                : new List<Coordinate>();
            var oldTargets = button.ToDeviceInfo().targets ?? new Coordinate[0];
            foreach (var coor in oldTargets.Except(targets).Concat(targets.Except(oldTargets)).ToList())
            {
                button.AddOrRemove(coor);
            }
        }
    }
}
