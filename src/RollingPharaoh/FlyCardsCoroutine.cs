/*
 * Spreads a large card grant over frames. Each Update clones the given CardGetButton and flies one
 * copy, counting numLeft down. After 60 frames the rest is credited directly without animation,
 * and disabling the host also credits what remains; either way the component then removes itself.
 * Create it with CreateCoroutine, which attaches it to a target object.
 */
namespace  Dalrero.RollingPharaoh
{
    using UnityEngine;

    public class FlyCardsCoroutine : MonoBehaviour
    {
        private const int MaxFrame = 60;

        private CardGetButton card;
        private int numLeft;
        private int frameCount = 0;

        private void Update()
        {
            frameCount++;
            if (numLeft <= 0)
            {
                Destroy(this);
            }
            else
            {
                card.CloneAndFly();
                numLeft -= 1;

                // With num 100, frames 1 to 60 fly 60 clones; on frame 60 the remaining 40 are
                // added at once and numLeft drops to 0.
                if (frameCount >= MaxFrame)
                {
                    BaseCard.GetCardInstance(card.CurCardType).AddCard(numLeft);
                    numLeft = 0;
                }
            }
        }

        private void OnDisable()
        {
            if (numLeft > 0)
            {
                BaseCard.GetCardInstance(card.CurCardType).AddCard(numLeft);
            }
            // Removes only this component; the host object stays.
            Destroy(this);
        }

        public static FlyCardsCoroutine CreateCoroutine(GameObject targetObj, CardGetButton cardGetButton, int num)
        {
            FlyCardsCoroutine coroutine = targetObj.AddComponent<FlyCardsCoroutine>();
            coroutine.card = cardGetButton;
            coroutine.numLeft = num;
            return coroutine;
        }
    }
}
