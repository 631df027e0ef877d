/*
 * Turns player swipes into RollDirection input. OnSwipe maps a FingerGestures swipe, diagonals
 * included, directly to one of four directions and passes it to PlayerController.SetInput. The
 * Vector2 overload instead projects a screen direction through the main camera onto the horizontal
 * plane and then onto the scene root's axes, so the result follows the camera and the board's
 * rotation. The RollDirection overload sends an axis direction through that same path.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class FingerGesturesMovement : MonoBehaviour
    {
        void OnSwipe(SwipeGesture gesture)
        {
            FingerGestures.SwipeDirection dir = gesture.Direction;
            RollDirection curDir = ToRollDirection(dir);
            PlayerController.SetInput(curDir, false, false);
        }

        /// <summary>
        /// 将FingerGestures.SwipeDirection转化为RollDirection
        /// </summary>
        /// <param name="dir">要转化的FingerGestures.SwipeDirection变量</param>
        /// <returns></returns>
        public static RollDirection ToRollDirection(FingerGestures.SwipeDirection dir)
        {
            switch (dir)
            {
                case FingerGestures.SwipeDirection.Up:
                    return RollDirection.Up;
                case FingerGestures.SwipeDirection.Down:
                    return RollDirection.Down;
                case FingerGestures.SwipeDirection.Left:
                    return RollDirection.Left;
                case FingerGestures.SwipeDirection.Right:
                    return RollDirection.Right;

                // Each diagonal folds onto a fixed neighbor: upper-left gives Up, lower-right
                // gives Down, lower-left gives Left and upper-right gives Right.
                case FingerGestures.SwipeDirection.UpperLeftDiagonal:
                    return RollDirection.Up;
                case FingerGestures.SwipeDirection.LowerRightDiagonal:
                    return RollDirection.Down;
                case FingerGestures.SwipeDirection.LowerLeftDiagonal:
                    return RollDirection.Left;
                case FingerGestures.SwipeDirection.UpperRightDiagonal:
                    return RollDirection.Right;

                // Any other value gives None.
                default:
                    return RollDirection.None;
            }
        }

        /// <summary>
        /// 将滑动坐标转化为RollDirection
        /// </summary>
        /// <param name="screenDir">滑动的方向</param>
        /// <returns></returns>
        public static RollDirection ToRollDirection(Vector2 screenDir)
        {
            Transform camTrans = Camera.main.transform;
            // Camera right crossed with world up is the camera's forward flattened onto the
            // horizontal plane. World up crossed with camera up points along the flattened right
            // when the camera is tilted, but is zero for a level camera.
            Vector3 upVector3 = Vector3.Cross(camTrans.right, Vector3.up);
            Vector3 rightVector3 = Vector3.Cross(Vector3.up, camTrans.up);
            {
                // A zero cross product, such as a level camera whose up equals world up, falls
                // back to the camera's own axis.
                upVector3 = upVector3 == Vector3.zero ? camTrans.up : upVector3.normalized;
                rightVector3 = rightVector3 == Vector3.zero ? camTrans.right : rightVector3.normalized;
            }
            // Screen x and y weight the right and forward axes, so screen (0,1) becomes the
            // flattened forward.
            Vector3 realVector3 = (rightVector3 * screenDir.x + upVector3 * screenDir.y).normalized;
            Debug.LogFormat("up = {0}, right = {1}, realDir = {2}", upVector3, rightVector3, realVector3);

            Transform rootTrans = SceneMap.RootTransform;
            // Projects onto the root's right and forward axes, so a rotated board gets the
            // matching local direction.
            Vector2 moveVector2 = new Vector2(Vector3.Dot(realVector3, rootTrans.right), Vector3.Dot(realVector3, rootTrans.forward));
            RollDirection result;


            // The sum and difference tests split the plane into four 90-degree sectors along the
            // diagonals: (0.9,0.1) gives Right, (0.1,0.9) gives Up, (-0.9,0.1) gives Left and
            // (0.1,-0.9) gives Down. A vector exactly on a diagonal, such as (1,1), gives Right,
            // and the zero vector also gives Right.
            if (moveVector2.x + moveVector2.y >= 0)
            {
                if (moveVector2.x - moveVector2.y >= 0)
                {
                    result = RollDirection.Right;
                }
                else
                {
                    result = RollDirection.Up;
                }
            }
            else
            {
                if (moveVector2.x - moveVector2.y >= 0)
                {
                    result = RollDirection.Down;
                }
                else
                {
                    result = RollDirection.Left;
                }
            }

            Debug.LogFormat("MoveDir = {0}, Result = {1}", moveVector2, result);
            return result;

        }

        /// <summary>
        /// 将ScreenDirection转化为RollDirection
        /// </summary>
        /// <param name="dir">ScreenDirection</param>
        /// <returns></returns>
        public static RollDirection ToRollDirection(RollDirection dir)
        {
            // The four directions are treated as screen directions and re-mapped onto the board;
            // None becomes the zero vector, which resolves to Right.
            Vector2 screenDir = ToVector2(dir);
            return ToRollDirection(screenDir);
        }

        /// <summary>
        /// Diagonal results are normalized, so every non-default result has length 1.
        /// </summary>
        private static Vector2 ToVector2(FingerGestures.SwipeDirection dir)
        {
            switch (dir)
            {
                case FingerGestures.SwipeDirection.Up:
                    return Vector2.up;
                case FingerGestures.SwipeDirection.Down:
                    return Vector2.down;
                case FingerGestures.SwipeDirection.Left:
                    return Vector2.left;
                case FingerGestures.SwipeDirection.Right:
                    return Vector2.right;
                case FingerGestures.SwipeDirection.UpperLeftDiagonal:
                    return new Vector2(-1, 1).normalized;
                case FingerGestures.SwipeDirection.LowerRightDiagonal:
                    return new Vector2(1, -1).normalized;
                case FingerGestures.SwipeDirection.LowerLeftDiagonal:
                    return new Vector2(-1, -1).normalized;
                case FingerGestures.SwipeDirection.UpperRightDiagonal:
                    return new Vector2(1, 1).normalized;

                default:
                    return Vector2.zero;
            }
        }

        private static Vector2 ToVector2(RollDirection dir)
        {
            switch (dir)
            {
                case RollDirection.Up:
                    return Vector2.up;
                case RollDirection.Down:
                    return Vector2.down;
                case RollDirection.Left:
                    return Vector2.left;
                case RollDirection.Right:
                    return Vector2.right;

                default:
                    return Vector2.zero;
            }
        }
    }
}
