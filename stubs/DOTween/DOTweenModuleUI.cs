// Stand-in for DOTween's UI module (library not available here): DOFade on an Image, DOAnchorPosX.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Fade(target, () => target.color, color => target.color = color, endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.anchoredPosition.x, t =>
            {
                Vector2 position = target.anchoredPosition;
                position.x = from + (endValue - from) * t;
                if (snapping)
                {
                    position.x = Mathf.Round(position.x);
                }
                target.anchoredPosition = position;
            });
        }
    }
}
