/*
 * Every frame, sets the x scale to the original y scale times the screen aspect ratio, keeping y
 * and z.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// 适应背景大小
    /// </summary>
    public class ScaleFitScreen : MonoBehaviour
    {
        Vector3 originalScale;
        [SerializeField]
        float minRate = 1.5999999f;
        void Awake()
        {
            originalScale = transform.localScale;
            transform.localScale = GetTargetScale();
        }

        void Update()
        {
            transform.localScale = GetTargetScale();
        }

        Vector3 GetTargetScale()
        {
            var rate = (float)Screen.width / Screen.height;
            // Floored at minRate, e.g. a 4:3 screen uses 1.6 rather than 1.33.
            rate = Mathf.Max(minRate, rate);
            return new Vector3(originalScale.y * rate, originalScale.y, originalScale.z);
        }
    }
}
