/*
 * Shows the state of the pharaoh at CurIndex: a purchase button if it is not owned, a button to
 * put it in use if it is owned, or a locked marker if it is already in use. It also shows that
 * pharaoh's intro and skill texts in both languages. Ownership and the in-use name live in
 * PharaohOwnManager, so each action ends in Refresh, which redraws from there. CreateAllPharaohs
 * builds the models in allPharaohs order, so item indexes match the indexes here.
 */
using System;
using Dalrero.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalrero.Generic.Payment;

namespace Dalrero.RollingPharaoh
{
    public class PharaohButtonGroup : MonoBehaviour
    {
        [SerializeField] Button purchaseButton;
        [SerializeField] Button lockButton;
        [SerializeField] GameObject lockedStatusObj;
        [SerializeField] Text priceText;

        const string EnglishSkillPrefix = "Special Skill: ";
        const string ChineseSkillPrefix = "特殊技能：";

        [SerializeField] LanguageSimpleText introText;
        [SerializeField] LanguageSimpleText skillText;

        /// <summary>
        /// Static, so it is shared by every instance and is set from code rather than the
        /// inspector.
        /// </summary>
        public static EPayType payType = EPayType.ALI;

        [SerializeField] Transform rootTran;
        [SerializeField] float pharaohDis = 100f;
        [SerializeField] PharaohInfo[] allPharaohs;

        public int LockedIndex
        {
            get
            {
                // Returns -1 when no pharaoh in allPharaohs is in use.
                return Array.FindIndex(allPharaohs, info => PharaohOwnManager.IsUsing(info.name));
            }
            set
            {
                // Out-of-range indexes are ignored.
                if (value >= 0 && value < allPharaohs.Length)
                {
                    PharaohOwnManager.UsingName = allPharaohs[value].name;
                }
            }
        }

        int curIndex;
        public int CurIndex { get { return curIndex; } }

        PharaohInfo curInfo { get { return allPharaohs[curIndex]; } }

        [Serializable]
        public class PharaohInfo
        {
            public int price;
            public string name;
            public string introC;
            public string skillC;
            public string introE;
            public string skillE;

            public bool IsOwn { get { return PharaohOwnManager.Contains(name); } }

            public PurchaseInfo ToPuchaseInfo()
            {
                return new PurchaseInfo(name, price);
            }

            public GameObject CreatePharaoh()
            {
                return PharaohPrefabManager.CreatePharaohModel(name);
            }
        }

        void Start()
        {
            purchaseButton.onClick.AddListener(OnPurchaseButtonClick);
            lockButton.onClick.AddListener(OnLockButtonClick);
        }

        void OnEnable()
        {
            Refresh();
        }

        public void OnPurchaseButtonClick()
        {
            if (!curInfo.IsOwn)
            {
                var purchaseInfo = curInfo.ToPuchaseInfo();
                // Refresh runs through this callback only after the payment succeeds.
                purchaseInfo.onPay = OnPurchaseSuccessfully;
                purchaseInfo.Purchase(payType);
            }
        }

        public void OnLockButtonClick()
        {
            if (curInfo.IsOwn)
            {
                LockedIndex = CurIndex;
                Refresh();
            }
        }

        void OnPurchaseSuccessfully(PurchaseInfo info)
        {
            Refresh();
        }

        public void SetIndex(int targetIndex)
        {
            // An equal index skips the redraw.
            if (curIndex != targetIndex)
            {
                curIndex = targetIndex;
                Refresh();
            }
        }

        void Refresh()
        {
            var curInfo = this.curInfo;
            var isOwn = PharaohOwnManager.Contains(curInfo.name);
            var isLocked = LockedIndex == curIndex;
            SetButtonStatus(isOwn, isLocked);

            // The price text is written only for unowned pharaohs; otherwise it keeps its last
            // value.
            if (!isOwn)
            {
                priceText.text = "解锁";
            }
            introText.SetText(curInfo.introC, curInfo.introE);
            skillText.SetText(curInfo.skillC, curInfo.skillE);
        }

        void SetButtonStatus(bool isOwn, bool isLocked = false)
        {
            purchaseButton.gameObject.SetActive(!isOwn);
            lockButton.gameObject.SetActive(isOwn && !isLocked);
            lockedStatusObj.SetActive(isOwn && isLocked);
        }

        public Transform[] CreateAllPharaohs()
        {
            var count = allPharaohs.Length;
            var trans = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                var info = allPharaohs[i];
                var model = info.CreatePharaoh();
                // The name is copied so PharaohLayout can name each wrapper after its model.
                model.name = info.name;
                trans[i] = model.transform;
            }
            return trans;
        }
    }
}
