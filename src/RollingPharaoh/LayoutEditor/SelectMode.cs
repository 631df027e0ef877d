/*
 * Layout editor mode that shows target tags for the touched coordinate through TargetTagsManager
 * and takes the manager's active item as this mode's active device; leaving the mode hides the
 * tags.
 */
using UnityEngine;
using Dalrero.Generic;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    /// <summary>
    /// 选中模式
    /// </summary>
    public class SelectMode : ModeAction
    {
        public SelectMode()
        {
        }

        /// <summary>
        /// While dragging, tags are shown again only when the touch enters a different coordinate.
        /// </summary>
        Coordinate lastCoor = Coordinate.zero;
        public override void OnTouchDown(Coordinate coor)
        {
            lastCoor = coor;
            ShowTags(coor);
        }

        public override void OnTouch(Coordinate coor)
        {
            if (lastCoor != coor)
            {
                lastCoor = coor;
                ShowTags(coor);
            }
        }

        public override void OnTouchUp(Coordinate coor)
        {
            lastCoor = coor;
            ShowTags(coor);
        }

        public override void OnModeIn(ModeAction lastMode)
        {
            // active persists from earlier use of this mode, so re-entering restores its tags only
            // if something was selected.
            if (active != null)
            {
                ShowTags();
            }
        }

        public override void OnModeOut()
        {
            HideTags();
        }
        /// <summary>
        /// 显示标签
        /// </summary>
        void ShowTags(Coordinate coor)
        {
            TargetTagsManager.Instance.ShowTags(coor);
            // Read after the ShowTags call, so it reflects the manager's state following that
            // call.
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
