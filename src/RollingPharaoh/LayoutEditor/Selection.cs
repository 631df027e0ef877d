/*
 * Drives the layout editor each frame: it turns EditorInput touch state into down, drag and up
 * calls on the current mode, cancels a touch when a camera move starts, and pans and zooms the
 * editor camera. Each ModeType has one shared mode object; setting CurModeType switches to it,
 * calling OnModeOut on the old mode before OnModeIn on the new one.
 */
using UnityEngine;
using Dalrero.Generic;
using System.Collections.Generic;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    /// <summary>
    /// 编辑器
    /// </summary>
    public class Selection : Singleton<Selection>
    {
        #region 单步执行
        /// <summary>
        /// When true, touch handling stops, but move-cancel, panning and zoom still run.
        /// </summary>
        public static bool IsPause { get; set; }
        #endregion

        private static Coordinate curCoor;
        public static Coordinate CurCoor { get { return curCoor; } private set { curCoor = value; } }
        private static ModeType curModeType;
        public static ModeType CurModeType
        {
            get
            {
                return curModeType;
            }
            set
            {
                curModeType = value;
                // A ModeType missing from modesDic throws KeyNotFoundException.
                CurModeAction = modesDic[curModeType];
            }
        }

        #region Modes
        /// <summary>
        /// Static, so these mode objects and their state outlive any single Selection instance.
        /// </summary>
        private static readonly Dictionary<ModeType, ModeAction> modesDic = new Dictionary<ModeType, ModeAction>
        {
            { ModeType.SetType, new DeviceTypeMode() },
            { ModeType.Status, new StatusMode() },
            { ModeType.Select, new SelectMode() },
            { ModeType.Targets, new TargetsMode() },
        };

        private static ModeAction curModeAction;
        public static ModeAction CurModeAction
        {
            get { return curModeAction; }
            private set
            {
                if (curModeAction != value)
                {
                    var lastModeAction = curModeAction;
                    curModeAction = value;
                    if (lastModeAction != null)
                    {
                        lastModeAction.OnModeOut();
                    }
                    // The new mode receives the old one so it can carry state over, as TargetsMode
                    // does; on the first switch it gets null.
                    curModeAction.OnModeIn(lastModeAction);
                }
            }
        }
        #endregion

        protected override void Awake()
        {
            base.Awake();

            curCoor = EditorInput.raycastCoordinate;
            isDown = false;
            CurModeAction = modesDic[ModeType.SetType];
        }

        /// <summary>
        /// True from a touch down until its up or cancel, so a held touch sends only one
        /// OnTouchDown.
        /// </summary>
        bool isDown;
        private void Update()
        {
            if (!IsPause)
            {
                var coor = EditorInput.raycastCoordinate;

                #region Touch
                // A down and an up in the same frame give OnTouchDown then OnTouchUp, with no
                // OnTouch, because isDown is already cleared.
                if (!isDown && EditorInput.IsTouchDown)
                {
                    isDown = true;
                    CurModeAction.OnTouchDown(coor);
                }
                if (isDown && EditorInput.IsTouchUp)
                {
                    isDown = false;
                    CurModeAction.OnTouchUp(coor);
                }
                if (isDown)
                {
                    CurModeAction.OnTouch(coor);
                }
                #endregion
            }

            #region Move
            // A move starting mid-touch ends the touch with OnCancel instead of OnTouchUp.
            if (EditorInput.IsMoveDown && isDown)
            {
                isDown = false;
                CurModeAction.OnCancel();
            }

            if (EditorInput.IsMoving)
            {
                var delta = EditorInput.DeltaPosition;
                EditorCameraController.Instance.Move(-delta);
            }
            #endregion

            #region Size
            var sizedelta = EditorInput.ScaleDelta;
            if (sizedelta != 0)
            {
                EditorCameraController.Instance.MoveForward(sizedelta);
            }
            #endregion
        }
    }
}
