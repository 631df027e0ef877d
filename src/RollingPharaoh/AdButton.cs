/*
 * Gates a rewarded-video button: each successful view raises a saved counter, and once it reaches
 * adSawMaxCount the button is disabled for a cooldown of adResetTime, in GetTimestamp units, with
 * a countdown in timeShowText. The view count and the cooldown start live in PlayerPrefs under the
 * serialized key names, so a cooldown outlasts a restart. Awake and OnEnable run CheckStatus
 * first. Outside a cooldown, the button is enabled according to AdShower.IsReady once AdShower
 * reports its ads preloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Albevo;

namespace Dalrero.RollingPharaoh
{
	public class AdButton : MonoBehaviour
	{
		public bool NoAdThisTime { get; set; }
		[SerializeField]
		string AdSawCountKeyName = "AdButton_AdSawCount0";
		[SerializeField]
		string AdResetStartTimeKeyName = "AdButton_AdResetStartTime0";
		[SerializeField]
		string buttonTag;
		[SerializeField]
		Text timeShowText;
		[SerializeField]
		Button showAdButton;
		[SerializeField]
		int adSawMaxCount = 3;
		[SerializeField]
		int adResetTime = 600;
		[SerializeField]
		UnityEvent onAdShown;
		[SerializeField]
		UnityEvent onAdSeeMax;
		[SerializeField]
		UnityEvent onTimeEnd;
		Color regionColor;
		[SerializeField]
		Color disableColor = new Color(1, 1, 1, 0.5f);

		/// <summary>
		/// Read and written straight through PlayerPrefs; each write saves at once, and a missing
		/// key reads as 0.
		/// </summary>
		int adSawCount {
			get {
				return PlayerPrefs.HasKey (AdSawCountKeyName) ? PlayerPrefs.GetInt (AdSawCountKeyName) : 0;
			}
			set {
				PlayerPrefs.SetInt (AdSawCountKeyName, value);
				PlayerPrefs.Save ();
			}
		}
		/// <summary>
		/// Stored like adSawCount; holds the GetTimestamp value at which the last cooldown began.
		/// </summary>
		int adResetStartTime {
			get {
				return PlayerPrefs.HasKey (AdResetStartTimeKeyName) ? PlayerPrefs.GetInt (AdResetStartTimeKeyName) : 0;
			}
			set {
				PlayerPrefs.SetInt (AdResetStartTimeKeyName, value);
				PlayerPrefs.Save ();
			}
		}
		/// <summary>
		/// True while no more than adResetTime has passed since adResetStartTime; e.g. with
		/// adResetTime 600 and a start of 1000, a timestamp of 1600 still counts as cooling and
		/// 1601 does not.
		/// </summary>
		bool isCool {
			get {
				return Albevo.TimeShower.GetTimestamp () - adResetStartTime <= adResetTime;
			}
		}
		/// <summary>
		/// Starts true, so the first EnableButton(true) only shows the button and fires no
		/// onTimeEnd.
		/// </summary>
		bool isButtonEnable = true;

		void Awake()
		{			
			// Hidden until EnableButton first sets its state: once ads are preloaded, or at once
			// during a cooldown.
			showAdButton.gameObject.SetActive (false);

			Image buttonImage = showAdButton.GetComponent<Image> ();
			// Kept so EnableButton can restore the original tint after disableColor.
			regionColor = buttonImage.color;
			showAdButton.onClick.AddListener (TryShowAd);

			CheckStatus ();
		}

		void OnEnable()
		{
			CheckStatus ();
			if (!AdShower.IsPreload) {
				StartCoroutine (WaitAdPreload ());
			} else if (!isCool) {
				EnableButton (AdShower.IsReady);
			}
		}

		/// <summary>
		/// Returns whether a cooldown is running; if so it restarts the countdown display and
		/// disables the button, otherwise it hides the countdown text.
		/// </summary>
		bool CheckStatus()
		{		
			bool isCool = this.isCool;
			if (isCool) {				
				StartShowResetTime ();
				EnableButton (false);
			} else if (timeShowText != null) {
				timeShowText.gameObject.SetActive (false);
			}
			return isCool;
		}

		IEnumerator WaitAdPreload()
		{
			while (!AdShower.IsPreload) {
				yield return null;
			}
			yield return null;
			if (!isCool) {
				EnableButton (AdShower.IsReady);
			}
		}

		public void TryShowAd()
		{		
			// During a cooldown CheckStatus has already refreshed the countdown and kept the
			// button disabled, so the click does nothing more.
			if (CheckStatus ()) {
				return;
			}
			// Takes the success path without an ad, still counting toward adSawMaxCount.
			if (NoAdThisTime) {
				OnAdShowSuccess ();
				return;
			}
			AdShower.Instance.SetFailCallback (delegate (string assertName) {
				TalkingData.OnSeeAdFail(buttonTag, assertName);
			});
			// OnAdShowSuccess runs here only through AdShower's success callback; failures go to
			// the callback registered above.
			AdShower.Instance.ShowRewardVideoAd (OnAdShowSuccess);
			TalkingData.OnSeeAd(buttonTag);
		}

		void OnAdShowSuccess()
		{
			adSawCount++;
			onAdShown.Invoke ();
			// e.g. with adSawMaxCount 3, the third success disables the button, stamps a new
			// cooldown start and resets the count to 0.
			if (adSawCount >= adSawMaxCount) {
				EnableButton (false);
				StartShowResetTime (true);
				adSawCount = 0;
			}
			TalkingData.OnSeeAdSuccess (buttonTag);
		}

		public void StartShowResetTime(bool setStartTime = false)
		{
			if (setStartTime) {
				adResetStartTime = TimeShower.GetTimestamp ();
			}
			timeShowText.gameObject.SetActive (true);
			// When the countdown ends the button is re-enabled, which fires onTimeEnd.
			TimeShower.AddTimeShowerTo (timeShowText, adResetStartTime, adResetTime, ()=>{
				EnableButton ();
			});
		}

		/// <summary>
		/// Editor context-menu helper; it deletes both keys without calling PlayerPrefs.Save.
		/// </summary>
		[ContextMenu("Clear Data")]
		void ClearData()
		{
			PlayerPrefs.DeleteKey (AdSawCountKeyName);
			PlayerPrefs.DeleteKey (AdResetStartTimeKeyName);
		}

		/// <summary>
		/// Shows the button, then does nothing more when the state is unchanged, so the events fire
		/// only on real transitions.
		/// </summary>
		void EnableButton(bool targetStatus = true)
		{
			showAdButton.gameObject.SetActive (true);
			if (isButtonEnable == targetStatus) {
				return;
			}
			isButtonEnable = targetStatus;
			if (targetStatus) {
				showAdButton.interactable = true;	
				showAdButton.GetComponent<Image> ().color = regionColor;	
				onTimeEnd.Invoke ();
			} else {
				showAdButton.interactable = false;	
				showAdButton.GetComponent<Image> ().color = disableColor;
				onAdSeeMax.Invoke ();
			}
		}
	}
}
