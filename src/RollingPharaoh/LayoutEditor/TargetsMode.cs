/*
 * Layout editor mode for retargeting: on entry it takes the previous mode's active device and
 * shows its tags, and each touch down sets that device's target to the touched coordinate and
 * refreshes the tags. Without an active device, touches do nothing.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    /// <summary>
    /// 修改生成物体的目标位置
    /// </summary>
    public class TargetsMode : ModeAction
    {
        public TargetsMode()
        {
        }

        public override void OnTouchDown(Coordinate coor)
        {
            if (active != null)
            {
                // Changed first so the ShowTags call that follows sees the new target.
                active.ChangeTarget(coor);

                ShowTags();
            }
        }

        public override void OnTouch(Coordinate coor)
        {
        }

        public override void OnTouchUp(Coordinate coor)
        {
        }

        public override void OnModeIn(ModeAction lastMode)
        {
            if (lastMode != null)
            {
                active = lastMode.active;
                if (active != null)
                {
                    ShowTags(active.CurCoor);
                }
            }
            else
            {
                active = null;
            }
        }

        public override void OnModeOut()
        {
            // Unlike SelectMode, this mode drops the device on leaving.
            active = null;
        }

        void ShowTags(Coordinate coor)
        {
            TargetTagsManager.Instance.ShowTags(coor);
            active = TargetTagsManager.Instance.ActiveItem;
        }
        public void ShowTags()
        {
            TargetTagsManager.Instance.ShowTags();
        }
        void HideTags()
        {
            TargetTagsManager.Instance.HideTags();
        }
    }
}
