/*
 * A component with no members, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
	public class BackgroundManager : MonoBehaviour
	{

	}
}
