/*
 * Base for consumable card counters whose count is stored in PlayerPrefs under KeyName. Awake
 * loads the stored count, or saves the serialized default on first run, and raises
 * OnCardNumChanged. Every change made through CardNum raises that event and writes PlayerPrefs. A
 * second key, StarRewardKeyName, records how much star reward has already been granted, so Start
 * and StarRewardCards hand out only the difference between GetNewStarReward and that stored value.
 */
using Dalrero.RollingPharaoh;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public abstract class BaseCard : MonoBehaviour
    {
        [SerializeField]
        protected int cardNum = 10;

        [SerializeField]
        protected bool canDebit = false;

        [SerializeField]
        private GameObject failMenu;

        protected abstract string KeyName { get; }
        protected abstract string StarRewardKeyName { get; }
        public abstract CardType ThisType { get; }

        protected abstract void OnUseCardSuccess();
        protected abstract int GetNewStarReward();

        #region Properties
        public int CardNum
        {
            get
            {
                return cardNum;
            }
            set
            {
                // Assigning the same value does nothing, so no event is raised and nothing is
                // written.
                if (cardNum != value)
                {
                    cardNum = value;
                    UpdateUI();
                    SaveData();
                }
            }
        }
        #endregion

        #region OnUseEvent

        private LostEvents.IntEvent onCardNumChanged;
        public LostEvents.IntEvent OnCardNumChanged { get { return onCardNumChanged ?? (onCardNumChanged = new LostEvents.IntEvent()); } }
        #endregion

        protected virtual void Awake()
        {
            // This replaces any event the lazy getter created earlier, so listeners must subscribe
            // after Awake.
            onCardNumChanged = new LostEvents.IntEvent();
            LoadData();
            UpdateUI();
        }

        public virtual void UseCard()
        {
            // With canDebit true a card is used even at zero, so 0 becomes -1; otherwise CardNum
            // must be positive.
            if (canDebit || CardNum > 0)
            {
                CardNum--;
                OnUseCardSuccess();
                TalkingData.OnUseCard(KeyName, 1);
            }
            else
            {
                OnUseCardFail();
            }
        }

        public void AddCard(int addNum = 1)
        {
            // Adding 0 leaves the count unchanged, so nothing is saved, but the reward is still
            // reported.
            CardNum += addNum;
            TalkingData.Reward(addNum, KeyName);
        }

        protected virtual void OnUseCardFail()
        {
            if (failMenu != null)
            {
                MenuManager.OpenMenu(failMenu);
            }
            MessageManager.ShowMessage("卡片已经用光啦！", "No cards left!", 3f);
        }

        protected virtual void SaveData()
        {
            PlayerPrefs.SetInt(KeyName, cardNum);
            PlayerPrefs.Save();
        }

        protected virtual void LoadData()
        {
            if (PlayerPrefs.HasKey(KeyName))
            {
                // Assigning the field directly skips the setter, so loading neither saves nor
                // raises the event; Awake calls UpdateUI afterwards.
                cardNum = PlayerPrefs.GetInt(KeyName);
            }
            else
            {
                // On first run this stores the serialized default, which is 10 unless it is
                // changed in the inspector.
                SaveData();
            }
        }

        public virtual void UpdateUI()
        {
            onCardNumChanged.Invoke(cardNum);
        }

        private void Start()
        {
            // Grants any star reward not yet recorded; for example, a new reward of 5 with 3
            // stored adds 2 cards and stores 5.
            SetStarReward(true);
        }

        public int GetStarReward()
        {
            int newReward = GetNewStarReward();
            int oldReward = 0;
            if (PlayerPrefs.HasKey(StarRewardKeyName))
            {
                oldReward = PlayerPrefs.GetInt(StarRewardKeyName);
            }

            return newReward - oldReward;
        }

        public int SetStarReward(bool isAddCard = true)
        {
            int newReward = GetNewStarReward();
            int oldReward = 0;
            if (PlayerPrefs.HasKey(StarRewardKeyName))
            {
                oldReward = PlayerPrefs.GetInt(StarRewardKeyName);
            }

            // Only an increase is recorded. A smaller new reward leaves the count and the stored
            // value unchanged but still returns the negative difference.
            if (newReward > oldReward)
            {
                if (isAddCard)
                {
                    AddCard(newReward - oldReward);
                }
                // The stored value is updated even when isAddCard is false, which lets
                // StarRewardCards grant through ItemPurchased without AddCard adding the cards a
                // second time.
                PlayerPrefs.SetInt(StarRewardKeyName, newReward);
                PlayerPrefs.Save();
            }
            return newReward - oldReward;
        }

        public static int GetPerfectStageNumber()
        {
            int[] bestStars = UserData.Data.bestStars;
            int result = 0;

            // Checks exactly 10 stages, and a stage counts only when every one of its levels has
            // at least 3 best stars, so bestStars needs at least 10 * LevelsPerStage entries.
            for (int j = 0; j < 10; j++)
            {
                bool perfect = true;
                for (int i = 0; i < StageManager.LevelsPerStage; i++)
                {
                    int curStars = bestStars[j * StageManager.LevelsPerStage + i];
                    if (curStars < 3)
                    {
                        perfect = false;
                        break;
                    }
                }

                if (perfect)
                {
                    result++;
                }
            }
            return result;
        }

        public static int GetPerfectLevelNumber()
        {
            int[] bestStars = UserData.Data.bestStars;
            int result = 0;

            for (int i = 0; i < UserSaveData.LevelCount; i++)
            {
                if (bestStars[i] >= 3)
                {
                    result++;
                }
            }

            return result;
        }

        public static BaseCard GetCardInstance(CardType cardType)
        {
            // Maps a CardType to its singleton; any other value returns null.
            switch (cardType)
            {
                case CardType.Hint:
                    return HintManager.Instance;
                case CardType.Resurgence:
                    return ResurrectManager.Instance;
                case CardType.StageUnlock:
                    return BigStageUnlockCard.Instance;
                case CardType.Undo:
                    return UndoCard.Instance;
                default:
                    break;
            }
            return null;
        }

        public void StarRewardCards()
        {
            // Reads the pending difference, grants it through ItemPurchased, then records it with
            // isAddCard false.
            int addNum = GetStarReward();
            ItemPurchased item = new ItemPurchased(ThisType, addNum);
            item.Gain();
            SetStarReward(false);
        }

    }
}
