/*
 * Shows the star-earned card rewards on the victory screen. CheckCardReward collects the pending
 * hint, resurrect and stage-unlock rewards into cardRewards. It must run before Start, which reads
 * hasCardReward once and then reveals the intro, the buttons and one card object per nonzero
 * reward. Either receive button passes the chosen action to each card's CardGetButton, then clears
 * the star rewards on all three managers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Albevo;

namespace Dalrero.RollingPharaoh
{
	public class CardRewardAnimation : MonoBehaviour
	{
		bool hasCardReward;
		[SerializeField]
		[Tooltip("依次为 提示 复活 解锁 卡")]
		GameObject[] cardObjs;
		int[] cardRewards;
		[SerializeField]
		GameObject buttonsRoot;
		[SerializeField]
		GameObject cardsIntro;

		IEnumerator Start()
		{
			if (!hasCardReward) {
				yield break;
			}
			AudioData.PlayAudioAsync ("StarEnter");
			cardsIntro.SetActive (true);
			buttonsRoot.SetActive (true);
			// cardObjs is indexed in step with cardRewards, so it needs at least three entries.
			for (int i = 0; i < cardRewards.Length; i++) {
				bool targetActive = cardRewards [i] > 0;
				CheckActive (cardObjs [i], targetActive);
			}
		}

		public bool CheckCardReward()
		{			
			cardRewards = new int[3];
			cardRewards [0] = HintManager.Instance.GetStarReward ();
			cardRewards [1] = ResurrectManager.Instance.GetStarReward ();
			cardRewards [2] = BigStageUnlockCard.Instance.GetStarReward ();
			hasCardReward = cardRewards [0] > 0 || cardRewards [1] > 0 || cardRewards [2] > 0;
			return hasCardReward;
		}

		void CheckActive(GameObject obj, bool targetActive)
		{
			obj.SetActive (targetActive);
		}

		public void GetCurCard()
		{
			OnReceiveButtonClick (item => item.GetCurCard ());
		}

		public void AdDouble()
		{
			OnReceiveButtonClick (item => item.AdDouble ());
		}

		void OnReceiveButtonClick(Action<CardGetButton> action)
		{
			buttonsRoot.SetActive (false);
			for (int i = 0; i < cardObjs.Length; i++) {
				CardGetButton button = cardObjs [i].GetComponent<CardGetButton>();
				action(button);
			}
			HintManager.Instance.SetStarReward (false);
			ResurrectManager.Instance.SetStarReward (false);
			BigStageUnlockCard.Instance.SetStarReward (false);
		}

		bool isComplete;

		public void OnFlyComplete()
		{
			// Guarded so the victory buttons and stars are reshown once, even if several fly
			// completions call in.
			if (!isComplete) {
				isComplete = true;
				VictoryMenu.Instance.ShowButtons ();
				VictoryMenu.Instance.ReshowStars ();
			}
		}
	}
}
