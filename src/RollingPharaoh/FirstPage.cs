/*
 * Chooses the first scene on launch. A first play goes to the select scene when network data
 * exists, otherwise to the game scene at level 1. Later launches go to the select scene when
 * SignInMenu.CanOpenCardBox holds, else to the game scene.
 */
using UnityEngine;
using Albevo.Net;

namespace Dalrero.RollingPharaoh
{
	public class FirstPage : MonoBehaviour
	{
		public const string KeyName = "FirstPage";
		SynchronizeDataNB syncDataNB;

		public bool IsFirstPlay {
			get {
				// A missing key counts as a first play.
				return PlayerPrefs.HasKey (KeyName) ? PlayerPrefs.GetInt (KeyName) != 0 : true;
			}
			private set {
				PlayerPrefs.SetInt (KeyName, value ? 1 : 0);
			}
		}

		public void CheckCanSignIn()
		{	
			if (IsFirstPlay) {
				IsFirstPlay = false;
				// 判断是否是重新安装
				if (SynchronizeDataNB.Instance.HasDataInNet) {
					MySceneManager.LoadSelectScene ();
				} else { // 否则是第一次玩，将等级设置为第一关
					ClassicalModeOrder.CurLevel = 1;
					MySceneManager.LoadGameScene ();
				}
			}
			else if (SignInMenu.CanOpenCardBox) {
				MySceneManager.LoadSelectScene ();		
			} else {
				MySceneManager.LoadGameScene();
			}
		}
	}
}
