/*
 * On start rolls once against the static NoAdProbability shared by all instances; on success it
 * shows a message, swaps the label text and sets NoAdThisTime on the required AdButton.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    [RequireComponent(typeof(AdButton))]
	public class NoAd : MonoBehaviour
	{
        public static float NoAdProbability { get; set; }
        [SerializeField]
        private Generic.LanguageSimpleText languageText;
        [SerializeField]
        private string chineseNoAd = "免广告翻倍";
        [SerializeField]
        private string englishNoAd = "Double";
        void Start()
        {
            // Unity's float Random.Range can return 1, so the >= 1 check makes a probability of 1
            // always succeed; 0 never does, and 0.25 succeeds about one time in four.
            if (NoAdProbability >= 1f || UnityEngine.Random.Range(0f, 1f) < NoAdProbability)
            {
                MessageManager.ShowMessage("免广告！", "No Ad!", 3f);
                if (languageText != null)
                {
                    languageText.SetText(chineseNoAd, englishNoAd);
                }
                GetComponent<AdButton>().NoAdThisTime = true;
            }
        }
	}
}
