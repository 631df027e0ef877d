/*
 * Reads touch input for the editor: the first finger drives picking, and a second finger switches
 * to two-finger pan and pinch. Screen points become world points on the ground plane at height 0
 * by intersecting a ray from the main camera.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    public static class EditorInput
    {
        public static bool IsTouchDown
        {
            get
            {
                // Presses that start over a UI element are ignored so they do not reach the
                // editor.
                return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
            }
        }
        public static bool IsTouchUp
        {
            get
            {
                if (Input.touchCount > 0)
                {
                    var touch = Input.GetTouch(0);
                    // A cancelled touch counts as a release.
                    return touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                }
                return false;
            }
        }
        public static bool IsMoveDown
        {
            get
            {
                return Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began;
            }
        }
        public static bool IsMoving
        {
            get
            {
                return Input.touchCount > 1;
            }
        }

        /// <summary>
        /// World-space pan of the two-finger midpoint this frame: the previous midpoint is the
        /// current one minus the averaged finger deltas, and both are projected to the ground
        /// before subtracting.
        /// </summary>
        public static Vector3 DeltaPosition
        {
            get
            {
                if (!IsMoving)
                {
                    return Vector3.zero;
                }
                var touch0 = Input.GetTouch(0);
                var touch1 = Input.GetTouch(1);
                var deltaPos = (touch0.deltaPosition + touch1.deltaPosition) / 2;
                var curPos = (touch0.position + touch1.position) / 2;
                var lastRaycast = CalculateRaycastPosition(curPos - deltaPos);
                var curRaycast = CalculateRaycastPosition(curPos);
                return curRaycast - lastRaycast;
            }
        }

        /// <summary>
        /// Change in pixel distance between the two fingers since the last frame, positive when
        /// they spread; fingers 100 pixels apart before and 120 now give 20.
        /// </summary>
        public static float ScaleDelta
        {
            get
            {
                if (!IsMoving)
                {
                    return 0;
                }
                var touch0 = Input.GetTouch(0);
                var touch1 = Input.GetTouch(1);
                var lastPos = (touch1.position - touch1.deltaPosition) - (touch0.position - touch0.deltaPosition);
                return (touch1.position - touch0.position).magnitude - lastPos.magnitude;
            }
        }

        public static Coordinate raycastCoordinate
        {
            get
            {
                var vec = GetRaycastPosition();
                return new Coordinate(vec);
            }
        }

        #region private 
        private static Vector3 GetTouchPosition(int touchIndex = 0)
        {
            // Without a touch at that index the screen origin is used.
            if (Input.touchCount > touchIndex)
            {
                var pos = Input.GetTouch(touchIndex).position;
                return new Vector3(pos.x, pos.y);
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Scales the camera ray until its height drops to zero: with the camera at height 10 and a
        /// ray direction y of -0.5, the distance is 20 and the result lies at height 0. It assumes
        /// the ray points downward.
        /// </summary>
        private static Vector3 CalculateRaycastPosition(Vector3 touchPos)
        {
            var cam = Camera.main;
            var ray = cam.ScreenPointToRay(touchPos);
            var rayDirection = ray.direction.normalized;
            float downSlope = -rayDirection.y;
            var camTransform = cam.transform;
            var pos = camTransform.position;
            float distance = pos.y / downSlope;
            return pos + rayDirection * distance;
        }

        private static Vector3 GetRaycastPosition(int touchIndex = 0)
        {
            return CalculateRaycastPosition(GetTouchPosition(touchIndex));
        }
        #endregion
    }
}
