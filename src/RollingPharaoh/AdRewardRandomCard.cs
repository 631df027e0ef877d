/*
 * Tracks enabled reward menus in a static list so that Active returns the most recently enabled
 * one still active in the hierarchy. It hands out card rewards from the serialized cardsInfo, by
 * weighted random pick or by card type, by starting the card item's fly animation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class AdRewardRandomCard : MonoBehaviour
    {
        /// <summary>
        /// Ordered by enable time, with the top at the end; destroyed or deactivated entries are
        /// pruned lazily by RemoveNull.
        /// </summary>
        static List<AdRewardRandomCard> menuStack = new List<AdRewardRandomCard>();
        [SerializeField]
        SignInMenu.CardInfo[] cardsInfo;

        public static AdRewardRandomCard Active
        {
            get
            {
                RemoveNull();
                if (menuStack != null)
                {
                    int stackCount = menuStack.Count;
                    if (stackCount > 0)
                    {
                        return menuStack[stackCount - 1];
                    }
                }
                return null;
            }
        }

        static void RemoveNull()
        {
            // Walks backwards so RemoveAt does not shift entries not yet checked.
            for (int i = menuStack.Count - 1; i >= 0; i--) {
                AdRewardRandomCard card = menuStack[i];
                if (card == null || (! card.gameObject.activeInHierarchy)) {
                    menuStack.RemoveAt(i);
                }
            }
        }

        void OnEnable()
        {
            RemoveNull();
            // Re-enabling moves this instance to the top instead of adding a duplicate.
            if (menuStack.Contains(this))
            {
                menuStack.Remove(this);
            }
            menuStack.Add(this);
        }

        void OnDisable()
        {
            RemoveNull();
            if (menuStack.Contains(this))
            {
                menuStack.Remove(this);
            }
        }

        public void GetReward()
        {
            GetRandomCard().cardItem.CloneAndFly();
        }

        SignInMenu.CardInfo GetRandomCard()
        {
            // Subtracts each weight from a value drawn between 0 and the sum and takes the first
            // entry where it drops below zero; e.g. weights 1 and 3 give sum 4, and a draw of 2.5
            // leaves 1.5 after the first and -1.5 after the second, so the second is chosen.
            float weightSum = 0;
            System.Array.ForEach(cardsInfo, item => weightSum += item.weight);
            float randomValue = Random.Range(0, weightSum);
            return System.Array.Find(cardsInfo, item => (randomValue -= item.weight) < 0);
        }

        public void GetReward(CardType cardType)
        {
            // Uses the first entry whose card type matches.
            System.Array.Find(cardsInfo, item => item.cardItem.CurCardType == cardType).cardItem.CloneAndFly();
        }

        public void GetReward(CardType cardType, int num)
        {
            SignInMenu.CardInfo targetCardInfo = System.Array.Find(cardsInfo, item => item.cardItem.CurCardType == cardType);
            FlyCardsCoroutine.CreateCoroutine(gameObject, targetCardInfo.cardItem, num);
        }
    }
}
