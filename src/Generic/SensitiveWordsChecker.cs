/*
 * Masks sensitive words in the InputField on this GameObject when editing ends, writing the text
 * back only when the shared word list reported a match.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dalrero.Generic
{
	[RequireComponent(typeof(InputField))]
	public class SensitiveWordsChecker : MonoBehaviour
	{
		private InputField inputField;

		[SerializeField]
		private bool autoAddListener = true;

		[SerializeField]
		private string shieldingTag = "*";

		private void Awake()
		{
			inputField = GetComponent<InputField>();
			if (autoAddListener)
			{
				inputField.onEndEdit.AddListener(Check);
			}
		}

		public void Check(string text)
		{
			var rst = SensitiveWords.CheckSensitive(text, shieldingTag);
			if (rst!=null)
			{
				inputField.text = rst;
			}
		}
	}
}
