/*
 * Fades this object's Image once when it starts: after an optional delay it forces the alpha to
 * regionAlpha, tweens it to targetAlpha with DOTween, and, if isDisableLater, deactivates the
 * object once the fade time has passed. Both waits and the tween follow real or scaled time
 * together according to ignoreTimeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

namespace Dalrero.RollingPharaoh
{
    [RequireComponent(typeof(Image))]
    public class FadeEffect : MonoBehaviour
    {
        [SerializeField]
        private bool ignoreTimeScale = true;
        [SerializeField]
        private bool isDisableLater = true;
        [SerializeField]
        private float delay;
        [SerializeField]
        private float regionAlpha = 1f;
        [SerializeField]
        private float targetAlpha = 0f;
        [SerializeField]
        private float duration = 0.5f;

        private Image fadeImage;

        IEnumerator Start()
        {
            if (delay > 0f)
            {
                if (ignoreTimeScale) yield return new WaitForSecondsRealtime(delay);
                else yield return new WaitForSeconds(delay);
            }
            fadeImage = GetComponent<Image>();
            Color color = fadeImage.color;
            color.a = regionAlpha;
            fadeImage.color = color;
            fadeImage.DOFade(targetAlpha, duration).SetUpdate(ignoreTimeScale);
            if (isDisableLater)
            {
                // Waits the tween's duration on the same clock, so with delay 0.5 and duration 0.5
                // the object turns inactive about one second after Start.
                if (ignoreTimeScale) yield return new WaitForSecondsRealtime(duration);
                else yield return new WaitForSeconds(duration);
                gameObject.SetActive(false);
            }
            else
            {
                yield return null;
            }
        }
    }
}
