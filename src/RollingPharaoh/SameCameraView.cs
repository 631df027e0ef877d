/*
 * Copies the target camera's field of view and clip planes onto this camera once at Start and logs
 * them; later changes to the target are not followed.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
	[RequireComponent(typeof(Camera))]
	public class SameCameraView : MonoBehaviour
	{
        [SerializeField]
        private Camera targetCamera;

        void Start()
        {
            Camera selfCamera = GetComponent<Camera>();
            selfCamera.fieldOfView = targetCamera.fieldOfView;
            selfCamera.nearClipPlane = targetCamera.nearClipPlane;
            selfCamera.farClipPlane = targetCamera.farClipPlane;
            Debug.LogFormat("{0}, {1}, {2}", targetCamera.fieldOfView, targetCamera.nearClipPlane, targetCamera.farClipPlane);
        }
	}
}
