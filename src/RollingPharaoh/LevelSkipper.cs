/*
 * Declares an empty MonoBehaviour with no fields or callbacks.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
	public class LevelSkipper : MonoBehaviour
	{
	}
}
