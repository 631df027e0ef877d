/*
 * On Awake sets global physics gravity to -300 on Y times SceneMap.RootScale, for example -3 at
 * scale 0.01.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
	public class GravityController : MonoBehaviour
	{
        private void Awake()
        {
            Physics.gravity = new Vector3(0, -300, 0) * SceneMap.RootScale;
        }
	}
}
