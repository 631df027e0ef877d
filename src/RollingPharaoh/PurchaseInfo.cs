/*
 * Describes one purchase, made of card items or pharaoh names plus a total price, that is handed
 * to PayManager. OnPurchaseSuccess grants everything it holds and then calls onPay.
 */
using System;
using Dalrero.Generic;
using Dalrero.Generic.Payment;

namespace Dalrero.RollingPharaoh
{
    [Serializable]
    public class PurchaseInfo
    {
        public int totalPrice;
        public string[] pharaohNames;
        public ItemPurchased[] items;

        /// <summary>
        /// Left out of JSON, so only the purchase data is serialized and the callback lives only in
        /// memory.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Action<PurchaseInfo> onPay { get; set; }

        public PurchaseInfo() { }

        public PurchaseInfo(CardType p_cardType, int p_cardNum, int p_totalPrice)
        {
            items = new[] { new ItemPurchased(p_cardType, p_cardNum) };
            totalPrice = p_totalPrice;
        }

        public PurchaseInfo(string pharaohName, int p_totalPrice)
        {
            pharaohNames = new[] { pharaohName };
            totalPrice = p_totalPrice;
        }

        public void Purchase(EPayType payType = EPayType.ALI)
        {
            PayManager.Instance.PayAction(payType, this);
        }

        public void OnPurchaseSuccess()
        {
            // Shows the message first, then grants the cards and pharaohs, and calls onPay last so
            // callers see the new state.
            MessageManager.ShowMessage("解锁成功！", "Unlock successfully!", 3f);

            if (items != null && items.Length > 0)
            {
                Array.ForEach(items, item => item.Gain());
            }
            if (pharaohNames != null && pharaohNames.Length > 0)
            {
                Array.ForEach(pharaohNames, name => PharaohOwnManager.Add(name));
            }
            if (onPay != null)
            {
                onPay(this);
            }
        }
    }
}
