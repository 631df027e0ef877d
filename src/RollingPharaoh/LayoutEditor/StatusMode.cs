/*
 * Layout editor mode that toggles the status of the device at a coordinate when the touch is
 * released; touch down and drag do nothing.
 */
using UnityEngine;
using Dalrero.Generic;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    /// <summary>
    /// 改变灭活状态
    /// </summary>
    public class StatusMode : ModeAction
    {
        public StatusMode() : base() { }
        public override void OnTouchDown(Coordinate coor)
        {
        }

        public override void OnTouch(Coordinate coor)
        {

        }

        public override void OnTouchUp(Coordinate coor)
        {
            Change(coor);
        }

        void Change(Coordinate coor)
        {
            var item = DeviceManager.Instance.Find(coor);
            // Releasing over an empty coordinate does nothing.
            if (item != null)
            {
                item.ChangeStatus(!item.CurStatus);
            }
        }
    }
}
