using UnityEngine;
using UnityEngine.UI;

namespace Albevo.Net
{
    /// <summary>
    /// One ranking row: rank, name, total stars and total steps, each on its own text.
    /// </summary>
    public class RankTopItem : MonoBehaviour
    {
        [SerializeField]
        private Text rankText;

        [SerializeField]
        private Text usernameText;

        [SerializeField]
        private Text totalStarsText;

        [SerializeField]
        private Text totalStepsText;

        /// <summary>
        /// The row's height in UI units, the height of its RectTransform.
        /// </summary>
        public float Height
        {
            get { return ((RectTransform)transform).sizeDelta.y; }
        }

        public static void SetRectTranHeight(RectTransform rectTran, float height)
        {
            rectTran.sizeDelta = new Vector2(rectTran.sizeDelta.x, height);
        }

        public void SetTexts(object rank, string username, object totalStars, object totalSteps)
        {
            SetTexts(rank.ToString(), username, totalStars.ToString(), totalSteps.ToString());
        }

        public void SetTexts(string rank, string username, string totalStars, string totalSteps)
        {
            rankText.text = rank;
            usernameText.text = username;
            totalStarsText.text = totalStars;
            totalStepsText.text = totalSteps;
        }
    }
}
