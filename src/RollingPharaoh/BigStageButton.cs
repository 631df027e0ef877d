/*
 * Controls a stage button that opens once the player has enough stars or, for a limited time,
 * after using an unlock card (CardLastTime) or watching an ad (AdLastTime), both in GetTimestamp
 * units. The unlock start and its duration are saved in PlayerPrefs under keys suffixed with
 * stageIndex. Start loads this data, sets the lock image and wires the click. A click opens the
 * level menu when CanOpen holds; otherwise it records itself as BigStageUnlockCard.activeButton
 * and opens the unlock menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Albevo;

namespace Dalrero.RollingPharaoh
{
	public class BigStageButton : MonoBehaviour
	{
		const int CardLastTime = 60 * 60;
		const int AdLastTime = 15 * 60;
		[SerializeField]
		int stageIndex;
		[SerializeField]
		Text unlockTimeText;		
		[SerializeField]
		GameObject lockedImage;
		[SerializeField]
		GameObject levelMenu;
		[SerializeField]
		GameObject stageUnlockMenu;
		string KeyName { get { return "timeOnUseCard" + stageIndex; } }
		string LastTimeKeyName { get { return "unlockLastTime" + stageIndex; } }
		int timeOnUseCard;
		int unlockLastTime = CardLastTime;
		bool hasUseCard {
			get {
				// e.g. a card used at 10000 keeps the stage open through 13599 and closes it at
				// 13600.
				return (Albevo.TimeShower.GetTimestamp () - timeOnUseCard < unlockLastTime);
			}
		}
		public bool CanOpen { 
			get { 
				return isUnlockByStars || hasUseCard;
			}
		}
		bool isUnlockByStars {
			get {
				return StageManager.CanStageOpen (stageIndex);
			}
		}

		void Start()
		{			
			LoadData ();
			CheckUnlock ();

			GetComponent<Button> ().onClick.AddListener (OpenStage);
		}

		public void CheckUnlock()
		{			
			// A star unlock takes precedence and needs no countdown.
			if (isUnlockByStars) {
				Unlock ();
			}
			else if (hasUseCard) {
				Unlock ();
				TimeShower.AddTimeShowerTo (unlockTimeText, timeOnUseCard, unlockLastTime, () => { Lock (); });
			}
			else {				
				Lock ();
			}
		}			

		void SaveData()
		{
			PlayerPrefs.SetInt (KeyName, timeOnUseCard);
			PlayerPrefs.SetInt (LastTimeKeyName, unlockLastTime);
			PlayerPrefs.Save ();
		}			

		void LoadData()
		{
			if (PlayerPrefs.HasKey (KeyName)) {
				timeOnUseCard = PlayerPrefs.GetInt (KeyName);
				unlockLastTime = PlayerPrefs.GetInt (LastTimeKeyName, CardLastTime);
			} else {
				SaveData ();
			}
		}

		public void UnlockByUsingCard()
		{
			Unlock ();
			MenuManager.CloseMenu(stageUnlockMenu);
			timeOnUseCard = Albevo.TimeShower.GetTimestamp ();
			unlockLastTime = CardLastTime;
			TimeShower.AddTimeShowerTo (unlockTimeText, timeOnUseCard, CardLastTime, () => {
				Lock ();
			});
			SaveData ();
		}

		public void UnlockByAd()
		{
			Unlock ();
			MenuManager.CloseMenu(stageUnlockMenu);
			timeOnUseCard = TimeShower.GetTimestamp ();
			// Same flow as UnlockByUsingCard but with the shorter ad duration, saved so LoadData
			// restores it.
			unlockLastTime = AdLastTime;
			TimeShower.AddTimeShowerTo (unlockTimeText, timeOnUseCard, AdLastTime, () => {
				Lock ();
			});
			SaveData ();
		}

		public void Unlock()
		{			
			if (lockedImage != null)
				lockedImage.SetActive (false);
		}

		public void Lock()
		{			
			if (lockedImage != null)
				lockedImage.SetActive (true);
		}

		public void OpenStage()
		{		
			AudioData.PlayAudio ("ButtonClick");
			if (CanOpen) {
				StageManager.CurStage = stageIndex;
				MenuManager.OpenMenu (levelMenu);
			} else {
				BigStageUnlockCard.activeButton = this;
				MenuManager.OpenMenu (stageUnlockMenu);
			}
		}			
	}
}
