/*
 * A component with no members, so attaching it adds no behaviour.
 */
using UnityEngine;
using DG.Tweening;
using Albevo;

namespace Dalrero.RollingPharaoh
{
	public class UIAnimation : MonoBehaviour
	{			
		
	}
}
