/*
 * Holds a serializable card type and count. Gain hands them to the active AdRewardRandomCard when
 * there is one, otherwise adds them straight to that card type's instance.
 */
using System;

namespace Dalrero.RollingPharaoh
{
    [Serializable]
    public class ItemPurchased
    {
        public CardType cardType;
        public int cardNum;

        /// <summary>
        /// Empty constructor for serializers that create the object and then fill its fields.
        /// </summary>
        public ItemPurchased() { }

        public ItemPurchased(CardType p_cardType, int p_cardNum)
        {
            cardType = p_cardType;
            cardNum = p_cardNum;
        }

        public void Gain()
        {
            var active = AdRewardRandomCard.Active;
            if (active != null)
            {
                active.GetReward(cardType, cardNum);
            }
            else
            {
                BaseCard.GetCardInstance(cardType).AddCard(cardNum);
            }

        }
    }
}
