/*
 * Turns the first Blur image effect found in the scene on or off, and does nothing when there is
 * none.
 */
using UnityStandardAssets.ImageEffects;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class BlurController : MonoBehaviour
    {
        public static void SetBlur(bool blurEnable)
        {
            Blur blurScript = FindObjectOfType<Blur>();
            if (blurScript != null)
            {
                blurScript.enabled = blurEnable;
            }
        }
    }
}
