/*
 * Provides a one-shot full-screen fade: FadeScreen instantiates the canvas prefab loaded from
 * CanvasPrefabPath, and Fade sets its image alpha to regionAlpha, cross-fades toward targetAlpha
 * and destroys the instance after the duration. Each call creates a new instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
    public class GlobalFadeEffect : MonoBehaviour
    {
        [Header("Prefab Path:  " + CanvasPrefabPath)]
        [SerializeField]
        private Image fadeImage;

        public const string CanvasPrefabPath = "Help/GlobalFadeCanvas";

        public static void FadeScreen(float regionAlpha, float targetAlpha, float duration = 0.5f, bool ignoreTimeScale = true)
        {
            GlobalFadeEffect fadeCanvas = InstFadeCanvas();
            fadeCanvas.Fade(regionAlpha, targetAlpha, duration, ignoreTimeScale);
        }
        private static GlobalFadeEffect InstFadeCanvas()
        {
            GlobalFadeEffect prefab = Resources.Load<GlobalFadeEffect>(CanvasPrefabPath);
            return Instantiate<GlobalFadeEffect>(prefab);
        }
        public void Fade(float regionAlpha, float targetAlpha, float duration = 0.5f, bool ignoreTimeScale = true)
        {
            Color color = fadeImage.color;
            color.a = regionAlpha;
            fadeImage.color = color;
            // CrossFadeAlpha animates the CanvasRenderer alpha, which multiplies with the color
            // alpha set just above.
            fadeImage.CrossFadeAlpha(targetAlpha, duration, ignoreTimeScale);
            Destroy(gameObject, duration);
        }
    }
}
