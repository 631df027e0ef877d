/*
 * Moves the main camera over a bounded area from UI scroll controls and direct moves. The
 * ScrollRect's normalized position sets x and z across xRange and zRange, while the Scrollbar sets
 * how far the camera sits back along its view ray from the ground point it looks at, then writes x
 * and z back to the ScrollRect's bars. Direct moves apply only if the looked-at point stays within
 * the x and z ranges and the camera's height stays within yRange.
 */
using Dalrero.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    public class EditorCameraController : Singleton<EditorCameraController>
    {
        [SerializeField]
        private ScrollRect scrollRect = null;
        [SerializeField]
        private Scrollbar scrollBar = null;
        private Transform mCamera = null;

        [SerializeField]
        private Vector2 xRange = new Vector2(-150, 150);
        [SerializeField]
        private Vector2 yRange = new Vector2(10, 150);
        [SerializeField]
        private Vector2 zRange = new Vector2(-150, 150);

        private void Awake()
        {
            mCamera = Camera.main.transform;

            Vector3 camPos = mCamera.position;

            // The x and z ranges become offsets from the camera's start, so a start x of 20 turns
            // (-150, 150) into (-130, 170).
            xRange += new Vector2(camPos.x, camPos.x);
            zRange += new Vector2(camPos.z, camPos.z);

            scrollRect.onValueChanged.AddListener(OnHorizontalMove);
            scrollBar.onValueChanged.AddListener(OnYBarMove);

            scrollRect.horizontalScrollbar.value = 0.5f;
            scrollRect.verticalScrollbar.value = 0.5f;
            scrollBar.value = 0.5f;
        }

        public void OnXBarMove(float value)
        {
            Vector3 camPos = mCamera.position;

            camPos.x = Mathf.Lerp(xRange.x, xRange.y, value);

            mCamera.position = camPos;
        }

        public void OnYBarMove(float value)
        {
            Vector3 camPos = mCamera.position;
            Vector3 fwd = mCamera.forward;

            // Height divided by the cosine between forward and down is the distance along forward
            // to the y = 0 plane, so p is the ground point in view; the camera must face downward
            // for this to be finite and positive.
            float factor = camPos.y / Vector3.Dot(fwd, Vector3.down);
            Vector3 p = camPos + fwd * factor;

            camPos = p - fwd * Mathf.Lerp(yRange.x, yRange.y, value);
            mCamera.position = camPos;

            // Keeps the ScrollRect's bars in step with the x and z this move produced.
            scrollRect.horizontalScrollbar.value = (camPos.x - xRange.x) / (xRange.y - xRange.x);
            scrollRect.verticalScrollbar.value = (camPos.z - zRange.x) / (zRange.y - zRange.x);
        }

        public void OnZBarMove(float value)
        {
            Vector3 camPos = mCamera.position;

            camPos.z = Mathf.Lerp(zRange.x, zRange.y, value);

            mCamera.position = camPos;
        }

        public void OnHorizontalMove(Vector2 value)
        {
            OnXBarMove(value.x);
            OnZBarMove(value.y);
        }

        public void Move(Vector3 deltaPos)
        {
            Vector3 camPos = mCamera.position + deltaPos;

            if (CheckRange(camPos))
            {
                mCamera.position = camPos;
            }
        }

        public void MoveForward(float forwardDis)
        {
            Move(mCamera.forward * forwardDis);
        }

        private bool CheckRange(Vector3 pos)
        {
            Vector3 lookpos = CalculateLookPoint(pos, mCamera.forward);

            // Range is checked on the ground point's x and z but on the camera's own height.
            pos = new Vector3(lookpos.x, pos.y, lookpos.z);

            return (pos.x >= xRange.x && pos.x <= xRange.y
                && pos.y >= yRange.x && pos.y <= yRange.y
                && pos.z >= zRange.x && pos.z <= zRange.y);
        }

        public static Vector3 CalculateLookPoint(Vector3 pos, Vector3 forward)
        {
            float yFactor = -forward.y;

            // With height 10 and forward.y of -0.5, distance is 20, which lands exactly on y = 0.
            float distance = pos.y / yFactor;

            return pos + forward * distance;
        }
    }
}
