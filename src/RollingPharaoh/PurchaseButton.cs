/*
 * A store button that starts a payment for its PurchaseInfo and counts successful purchases in
 * PlayerPrefs, under a key built from buttonID. A maxPurchaseTime of zero or less means no limit.
 * Otherwise the button turns non-interactable once the count reaches the limit, which is checked
 * on Start, on enable and after each success. Each success raises onPay with the number of
 * purchases left, as text.
 */
using Dalrero.Generic.Payment;

using UnityEngine;
using UnityEngine.UI;
using static Dalrero.RollingPharaoh.LostEvents;
using Dalrero.Generic;

namespace Dalrero.RollingPharaoh
{
    [RequireComponent(typeof(Button))]
    public class PurchaseButton : MonoBehaviour
    {
        [SerializeField, InstanceID] int buttonID;
        [SerializeField] int maxPurchaseTime;
        [SerializeField] protected PurchaseInfo purchaseInfo;
        [SerializeField] StringEvent onPay;

        /// <summary>
        /// Static, so one pay type is shared by every purchase button.
        /// </summary>
        public static EPayType payType = EPayType.ALI;

        string KeyName { get { return "PurchaseButton_Time_" + buttonID; } }

        public int PurchaseTime
        {
            get
            {
                var keyName = this.KeyName;
                // Returns 0 when nothing is stored yet.
                return PlayerPrefs.HasKey(keyName) ? PlayerPrefs.GetInt(keyName) : 0;
            }
            set
            {
                PlayerPrefs.SetInt(KeyName, value);
                // Saved right away, so each change is written out immediately.
                PlayerPrefs.Save();
            }
        }

        public int MaxPurchaseTime { get { return maxPurchaseTime; } }
        public StringEvent OnPayEvent { get { return onPay; } }

        private void Start()
        {
            var button = GetComponent<Button>();
            if (maxPurchaseTime > 0 && PurchaseTime >= maxPurchaseTime)
            {
                button.interactable = false;
                // At the limit, the click listener is never added.
                return;
            }
            button.onClick.AddListener(OnPayButtonClick);
        }

        void OnEnable()
        {
            var button = GetComponent<Button>();
            if (maxPurchaseTime > 0 && PurchaseTime >= maxPurchaseTime)
            {
                button.interactable = false;
            }
        }

        public void OnPayButtonClick()
        {
            if (maxPurchaseTime <= 0 || PurchaseTime < maxPurchaseTime)
            {
                purchaseInfo.onPay = OnPurchaseSuccess;
                purchaseInfo.Purchase(payType);
            }
        }

        void OnPurchaseSuccess(PurchaseInfo info)
        {
            PurchaseTime++;
            var purchaseTime = PurchaseTime;
            // With a maximum of 3, this is 1 after the second purchase; unlimited buttons always
            // report 0.
            var leftTime = maxPurchaseTime <= 0 ? 0 : maxPurchaseTime - purchaseTime;
            if (onPay != null)
            {
                onPay.Invoke(leftTime.ToString());
            }
            if (maxPurchaseTime > 0 && leftTime <= 0)
            {
                var button = GetComponent<Button>();
                button.interactable = false;
            }
        }

        public void CheckOnce()
        {
            PayManager.Instance.CheckOrderOnce();
        }

        public void CancelAllPayment()
        {
            PayManager.Instance.CheckOrderOnce();
            PayManager.Instance.CancelAllPayment();
        }
    }
}
