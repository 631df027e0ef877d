/*
 * Spins the object every frame by eulerAngles degrees per second, on unscaled time by default, so
 * it keeps turning while the time scale is 0.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class RotateAnimation : MonoBehaviour
    {
        [SerializeField] Vector3 eulerAngles;
        [SerializeField] bool useUnscaleTime = true;

        void Update()
        {
            if (useUnscaleTime)
            {
                transform.Rotate(eulerAngles * Time.unscaledDeltaTime);
            }
            else
            {
                transform.Rotate(eulerAngles * Time.deltaTime);
            }
        }
    }   
}
