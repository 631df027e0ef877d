/*
 * Buys cards from a button on the same object: Start hooks the button click and the number field's
 * change event, the price text follows the field value, and a click builds a PurchaseInfo for the
 * chosen count and total cost and hands it the configured pay type.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalrero.Generic;

namespace Dalrero.RollingPharaoh
{
    public class CardPurchase : MonoBehaviour
    {
        [SerializeField]
        private EPayType payType;
        [SerializeField]
        private CardType cardType;
        [SerializeField]
        private NumberField numberField;
        [SerializeField]
        private int cardPrice = 10;     //一张卡的价格
        [SerializeField]
        private Text moneyText;

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnPayButtonClick);
            numberField.AddOnChangedListener(OnNumberFieldChanged);
        }
        public void OnPayButtonClick()
        {
            int num = numberField.Value;
            OnNumberFieldChanged(num);
            PurchaseInfo purchaseInfo = new PurchaseInfo(cardType, num, num * cardPrice);
            purchaseInfo.Purchase(payType);
        }
        public void CancelAllPayment()
        {
            Singleton<Generic.Payment.PayManager>.Instance.CancelAllPayment();
        }
        public void OnNumberFieldChanged(int fieldValue)
        {
            if (moneyText != null)
            {
                // The total is shown divided by 100: 3 cards at a price of 10 give 30 / 100f =
                // 0.3, formatted as "￥0.3" with trailing zeros dropped.
                moneyText.text = string.Format("￥{0:0.##}  ", (fieldValue * cardPrice / 100f));
            }
        }
    }
}
