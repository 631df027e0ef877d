/*
 * Shows how many purchases a PurchaseButton has left, optionally through a format string. It
 * updates from the button's pay event and, for limited buttons, recomputes the count from storage
 * each time it is enabled.
 */
using Dalrero.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
    [RequireComponent(typeof(Text))]
    public  class PurchaseTimeShower : MonoBehaviour
    {
        [SerializeField] PurchaseButton purchaseButton;
        [SerializeField] string format;
        Text text;

        void Awake()
        {
            text = GetComponent<Text>();
            // Subscribed once in Awake; the string overload is the one that matches the event.
            purchaseButton.OnPayEvent.AddListener(UpdateText);
        }

        void OnEnable()
        {
            var maxTime = purchaseButton.MaxPurchaseTime;
            if (maxTime > 0)
            {
                UpdateText(maxTime - purchaseButton.PurchaseTime);
            }
        }

        void UpdateText(string leftTime)
        {
            if (!string.IsNullOrEmpty(format))
            {
                // A format of "Left: {0}" with 2 gives "Left: 2".
                text.text = string.Format(format, "" + leftTime);
            }
            else
            {
                text.text = "" + leftTime;
            }
        }

        void UpdateText(int leftTime)
        {
            UpdateText(leftTime.ToString());
        }
    }
}
