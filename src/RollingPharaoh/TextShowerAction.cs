/*
 * Extends TextShower so each change applied through UpdateText also fires a serialized UnityEvent
 * after the base hook.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

namespace Dalrero.RollingPharaoh
{	
	public class TextShowerAction : TextShower
	{
		[SerializeField]
		UnityEvent onTextUpdateEvent;


		protected override void OnUpdateText ()
		{
			base.OnUpdateText ();
			onTextUpdateEvent.Invoke ();
		}
	}
}
