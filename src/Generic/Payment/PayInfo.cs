/*
 * Holds a payment's type, app ID and order number, taken from an H5ViewModel when constructed, and
 * passes a successful payment on to the PurchaseInfo it was built with.
 */
using UnityEngine;

namespace Dalrero.Generic.Payment
{
    [System.Serializable]
    public class PayInfo
    {
        public EPayType ePayType;
        public string appID;
        public string orderNo;
        public RollingPharaoh.PurchaseInfo info;

        public PayInfo()
        {

        }

        public PayInfo(EPayType p_ePayType,H5ViewModel p_h5ViewModel, RollingPharaoh.PurchaseInfo p_info)
        {
            ePayType = p_ePayType;
            appID = p_h5ViewModel.appId;
            orderNo = p_h5ViewModel.mhtOrderNo;
            info = p_info;
        }

        public void OnPaySuccess()
        {
            // Requires info, which only the three-argument constructor sets.
            info.OnPurchaseSuccess();
        }
    }
}
