using System;
using Albevo;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// The daily card box on the select scene: it opens by itself once a day; opening a treasure
    /// shows one card picked by weight, which the player receives once or, after an ad, twice.
    /// </summary>
    public class SignInMenu : MonoBehaviour
    {
        [Serializable]
        public class CardInfo
        {
            /// <summary>
            /// Relative chance of this card.
            /// </summary>
            public float weight = 1f;
            public CardGetButton cardItem;
        }

        const string LastOpenDayKeyName = "SignInMenu_LastOpenDay";

        [SerializeField]
        private GameObject cardBoxMenu;
        [SerializeField]
        private GameObject treasuresRoot;
        [SerializeField]
        private CardInfo[] cardsInfo;

        private CardGetButton curCard;

        /// <summary>
        /// True until today's box has been opened; a missing key reads as day 0.
        /// </summary>
        public static bool CanOpenCardBox
        {
            get
            {
                return PlayerPrefs.GetInt(LastOpenDayKeyName) != TimeShower.GetDay();
            }
        }

        void Start()
        {
            if (CanOpenCardBox)
            {
                MenuManager.OpenMenu(cardBoxMenu);
            }
        }

        /// <summary>
        /// Opens today's box through treasure number index: the treasures hide and the picked
        /// card appears with its receive buttons.
        /// </summary>
        public void OpenTreasure(int index)
        {
            if (!CanOpenCardBox)
            {
                return;
            }
            PlayerPrefs.SetInt(LastOpenDayKeyName, TimeShower.GetDay());
            PlayerPrefs.Save();

            curCard = GetRandomCard().cardItem;
            if (treasuresRoot != null)
            {
                treasuresRoot.SetActive(false);
            }
            curCard.gameObject.SetActive(true);
            TalkingData.OnOpenTreasure(index, curCard.CurCardType);
        }

        public void Receive()
        {
            if (curCard != null)
            {
                TalkingData.OnReceiveButtonClick(false, curCard.CurCardType);
                curCard.GetCurCard();
            }
        }

        /// <summary>
        /// Called when the ad for a double reward has been seen.
        /// </summary>
        public void ReceiveAdDouble()
        {
            if (curCard != null)
            {
                TalkingData.OnReceiveButtonClick(true, curCard.CurCardType);
                curCard.AdDouble();
            }
        }

        CardInfo GetRandomCard()
        {
            float weightSum = 0;
            Array.ForEach(cardsInfo, item => weightSum += item.weight);
            float randomValue = UnityEngine.Random.Range(0, weightSum);
            // Subtracts weights until below zero.
            return Array.Find(cardsInfo, item => (randomValue -= item.weight) < 0);
        }
    }
}
