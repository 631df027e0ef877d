using System.Collections;
using Dalrero.Generic;
using DG.Tweening;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// The classical victory: input and the level timer stop, the stars are worked out from the
    /// steps against the level's minimum and the bests kept; then the menu shows the stars, the
    /// star-reward cards if any, and its buttons. Never created on demand: it sits on an active
    /// object of the game scene, with its menu inactive under it.
    /// </summary>
    public class VictoryMenu : Singleton<VictoryMenu>, INotCreateSingleton
    {
        [SerializeField]
        private GameObject menuObj;
        [SerializeField]
        private GameObject[] starObjs;
        [SerializeField]
        private GameObject buttonsRoot;

        /// <summary>
        /// Inactive until a victory earns reward cards; its fly completion shows the buttons.
        /// </summary>
        [SerializeField]
        private CardRewardAnimation cardRewardAnimation;

        /// <summary>
        /// Time for the pharaoh to sink into the goal before the menu opens.
        /// </summary>
        [SerializeField]
        private float showDelay = 1f;
        [SerializeField]
        private float starInterval = 0.3f;

        private int stars;

        void Start()
        {
            // Card managers grant what earlier play earned when they start; starting them with
            // the scene leaves the victory's reward check only this level's stars.
            BaseCard.GetCardInstance(CardType.Hint);
            BaseCard.GetCardInstance(CardType.Resurgence);
            BaseCard.GetCardInstance(CardType.StageUnlock);
        }

        /// <summary>
        /// 3 stars at or under the minimum step, 2 up to one and a half times it, else 1.
        /// </summary>
        static int GetStars(int steps, int minStep)
        {
            if (steps <= minStep)
            {
                return 3;
            }
            if (steps <= minStep * 1.5f)
            {
                return 2;
            }
            return 1;
        }

        public static void Victory()
        {
            PlayerController.Instance.CanInput = false;
            PassTimer.Instance.Stop();

            int level = ClassicalModeOrder.CurLevel;
            int steps = PlayerController.Instance.RollStep;
            int stars = GetStars(steps, GameController.GetMinStep());
            UserData.SetPassData(level, stars, steps, Mathf.RoundToInt(PassTimer.Instance.CurTime * 1000f));
            TalkingData.OnSceneFinish(level);

            if (Instance != null)
            {
                Instance.Show(stars);
            }
        }

        public void ShowButtons()
        {
            buttonsRoot.SetActive(true);
        }

        public void ReshowStars()
        {
            StartCoroutine(ShowingStars());
        }

        void Show(int newStars)
        {
            stars = newStars;
            buttonsRoot.SetActive(false);
            HideStars();
            StartCoroutine(Showing());
        }

        IEnumerator Showing()
        {
            yield return new WaitForSeconds(showDelay);
            MenuManager.OpenMenu(menuObj);
            yield return ShowingStars();
            // CardRewardAnimation's Start shows the cards; their flight calls ShowButtons.
            if (cardRewardAnimation != null && cardRewardAnimation.CheckCardReward())
            {
                cardRewardAnimation.gameObject.SetActive(true);
            }
            else
            {
                ShowButtons();
            }
        }

        IEnumerator ShowingStars()
        {
            HideStars();
            for (int i = 0; i < stars && i < starObjs.Length; i++)
            {
                yield return new WaitForSecondsRealtime(starInterval);
                GameObject star = starObjs[i];
                star.SetActive(true);
                star.transform.localScale = Vector3.zero;
                star.transform.DOScale(1f, starInterval).SetEase(Ease.OutBack).SetUpdate(true);
            }
        }

        void HideStars()
        {
            foreach (GameObject star in starObjs)
            {
                star.SetActive(false);
            }
        }
    }
}
