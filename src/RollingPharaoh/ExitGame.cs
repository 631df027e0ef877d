/*
 * Quits the application, or opens and closes the quit confirmation object through MenuManager, for
 * wiring to UI buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Albevo;

namespace Dalrero.RollingPharaoh
{
	public class ExitGame : MonoBehaviour
	{
		[SerializeField]
		GameObject quitGameObj;

		public void Quit()
		{
			Application.Quit();
		}

		public void OpenQuitMenu()
		{
			MenuManager.OpenMenu (quitGameObj);
		}

		public void CloseQuitMenu()
		{			
			MenuManager.CloseMenu (quitGameObj);
		}
	}
}
