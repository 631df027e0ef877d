/*
 * Sets the application's target frame rate in Awake from the inspector value, which defaults to
 * 60.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class FPSManager : MonoBehaviour
    {
        [SerializeField]
        int targetFPS = 60;

        void Awake()
        {
            Application.targetFrameRate = targetFPS;
        }
    }
}
