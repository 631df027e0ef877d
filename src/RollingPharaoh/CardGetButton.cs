/*
 * Plays a card reward animation. The object scales in on start; a receive call then hides the
 * receive buttons, moves the object to the current FlyCardStartPoint and jumps one card object per
 * granted unit to targetTran. Each landing card credits cards to the BaseCard instance for
 * cardType. onReceive fires at once with the count, and onFlyFinish fires after a fixed real-time
 * wait that covers all the staggered jumps. flyingCount tracks cards not yet credited, so
 * OnDisable can credit them if the object goes away mid-flight.
 */
namespace Dalrero.RollingPharaoh
{
    using System.Collections;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    public class CardGetButton : MonoBehaviour
    {
        [Header("Cards")]
        [SerializeField] private CardType cardType;
        [SerializeField] private GameObject[] cards;
        [SerializeField] private GameObject receiveButtonsRoot;
        [SerializeField] private Transform targetTran;

        /// <summary>
        /// Each landing card credits numEachCard cards, so 2 flown cards with numEachCard 5 add 10.
        /// </summary>
        [SerializeField, Tooltip("每张显示的卡片的代表数量")]
        private int numEachCard = 1;

        [SerializeField] private float appearDuration = 0.2f;
        [SerializeField] private bool destroySelfAfterFly = false;

        [Header("Jump Setting")]
        [SerializeField] private float delay = 0f;
        [SerializeField] private float jumpPower = 1f;
        [SerializeField] private float duration = 1f;
        [SerializeField] private float targetScale = 0.45f;

        [Header("Events")]
        [SerializeField] private LostEvents.IntEvent onReceive;
        [SerializeField] private UnityEngine.Events.UnityEvent onFlyFinish;

        public CardType CurCardType => cardType;

        /// <summary>
        /// Cards started in FlyCards but not yet credited; each landing lowers it by one, and
        /// OnDisable credits whatever is left.
        /// </summary>
        private int flyingCount = 0;

        private void Start()
        {
            transform.localScale = Vector3.zero;
            // SetUpdate(true) runs the tween on unscaled time, so the pop-in still plays while
            // Time.timeScale is 0.
            transform.DOScale(1f,appearDuration).SetEase(Ease.OutBack).SetUpdate(true);
        }

        public void GetCurCard()
        {
            if (isActiveAndEnabled)
            { 
                OnReceiveButtonClick(); 
            }
        }

        public void AdDouble()
        {
            if (isActiveAndEnabled)
            { 
                // Same flow as GetCurCard, but two cards fly and two units are credited and
                // reported to onReceive.
                OnReceiveButtonClick(cardGet:2); 
            }
        }
        
        private void OnReceiveButtonClick(int cardGet = 1)
        {
            if (receiveButtonsRoot != null)
            {
                receiveButtonsRoot.SetActive(false);
            }
            StartCoroutine(FlyCards(cardGet));

            // StartCoroutine runs FlyCards up to its first yield before returning, so flyingCount
            // is already set when onReceive listeners run.
            onReceive.Invoke(cardGet);
        }

        private IEnumerator FlyCards(int cardGet = 1)
        {
            // Uses the most recently enabled start point; with none, the object keeps its current
            // position.
            Transform startTran = FlyCardStartPoint.CurTransform;
            if(startTran != null)
                transform.position = startTran.position;

            flyingCount = cardGet;

            if (delay > 0)
                yield return new WaitForSecondsRealtime(delay);
            int len = cardGet;
            float waitTime = 0.2f;
            for (int a = 0; a < len; a++)
            {
                GameObject curCard = cards[a];
                curCard.SetActive(true);

                // Jumps are staggered by a * 0.2 s, so with duration 1 the first card lands at 1.0
                // s and the second at 1.2 s.
                curCard.transform.DOJump(targetTran.position, jumpPower, 1, duration, false)
                    .SetDelay(a * waitTime)
                    .SetUpdate(true)
                    .OnComplete(() =>
                    {
                        OnFlyComplete(curCard,1);
                    });
                curCard.transform.DOScale(targetScale,duration * 0.9f)
                    .SetUpdate(true);
            }

            // Waits past the last landing: 2 cards with duration 1 give 2 * 0.2 + 1 + 0.5 = 1.9 s,
            // against a last landing at 1.2 s.
            yield return new WaitForSecondsRealtime(len * waitTime + duration + 0.5f);
            onFlyFinish.Invoke();
            if (destroySelfAfterFly)
                Destroy(this.gameObject);
        }

        /// <summary>
        /// Credits cardGet * numEachCard and hides the card if one is given; called with 1 for each
        /// landed card, or with the outstanding count and no card from OnDisable.
        /// </summary>
        private void OnFlyComplete(GameObject card,int cardGet)
        {
            flyingCount -= cardGet;
            if (card != null)
                card.SetActive(false);
            BaseCard.GetCardInstance(cardType).AddCard(cardGet * numEachCard);
        }

        private void OnDisable()
        {
            // Make sure we really get the cards when disable
            if (flyingCount > 0)
                OnFlyComplete(null, flyingCount);
            // Every disable destroys the object, so once disabled it cannot be shown again and
            // reused.
            Destroy(gameObject);
        }

        public CardGetButton CloneAndFly()
        {
            // The copy shares this object's parent and is activated before GetCurCard, because
            // GetCurCard does nothing unless the component is active and enabled.
            CardGetButton clone = Instantiate(this, transform.parent);
            clone.gameObject.SetActive(true);
            clone.GetCurCard();
            return clone;
        }
    }

}
