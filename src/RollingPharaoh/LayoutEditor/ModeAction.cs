/*
 * Base class for editor interaction modes; every hook is an empty virtual method, so a mode
 * overrides only the touch and mode-switch events it needs.
 */
namespace Dalrero.RollingPharaoh.LayoutEditor
{
    public abstract class ModeAction
    {
        /// <summary>
        /// Get or Set the Current Active item
        /// </summary>
        public DeviceItem active { get; protected set; }

        public virtual void OnTouchDown(Coordinate coor) { }
        public virtual void OnTouch(Coordinate coor) { }
        public virtual void OnTouchUp(Coordinate coor) { }
        public virtual void OnCancel() { }

        public virtual void OnModeIn(ModeAction lastMode) { }
        public virtual void OnModeOut() { }
    }
}
