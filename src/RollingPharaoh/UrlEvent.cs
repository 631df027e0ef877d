/*
 * Exposes one public method that opens SDKConfig.SharedURL through Application.OpenURL.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh {
	public class UrlEvent : MonoBehaviour {
		public void OpenURL() {
			Application.OpenURL(SDKConfig.SharedURL);
		}
	}
}
