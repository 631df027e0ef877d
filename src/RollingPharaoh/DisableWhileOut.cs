/*
 * Deactivates each listed RectTransform whose horizontal span lies wholly outside one screen
 * width, in pixels, on either side of this object's starting position, checking on Awake and on
 * each OnValueChanged call.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// 超出范围的话Disable对象
    /// </summary>
    public class DisableWhileOut : MonoBehaviour
    {
        private Vector2 xRange;
        [SerializeField]
        RectTransform[] rectTrans;
        private Vector3 center;
        private float lossyScaleX;
        void Awake()
        {
            center = transform.position;
            lossyScaleX = transform.lossyScale.x;
            xRange = new Vector2(-Screen.width, Screen.width);
            CheckDisable();
        }

        /// <summary>
        /// The argument is ignored; every call rechecks all rects.
        /// </summary>
        public void OnValueChanged(Vector2 xyValue)
        {
            CheckDisable();
        }

        void CheckDisable()
        {
            foreach (var item in rectTrans)
            {
                // Divided by the x scale captured in Awake, so the offset is in the same units as
                // the rect width.
                var lossyPosX= (item.position.x - center.x) / lossyScaleX;
                var halfWidth = item.rect.width * 0.5f;
                bool inRange = (lossyPosX - halfWidth < xRange.y)
                    && (lossyPosX + halfWidth > xRange.x);
                item.gameObject.SetActive(inRange);
            }
        }
    }
}
