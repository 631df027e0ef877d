// Stand-in for DOTween's shortcut extensions (library not available here): DOScale, DOJump, DOFade on a Material, DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = from + (endValue - from) * t);
        }

        // Kills the target's tweens without completing them.
        public static int DOKill(this Component target)
        {
            return TweenRunner.Kill(target);
        }

        // Moves straight to the end position (world space) while hopping numJumps times, jumpPower high.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            int strokes = Math.Max(1, numJumps) * 2;
            return new Sequence(target, duration, () => from = target.position, t =>
            {
                int stroke = (int)(t * strokes);
                float f = t * strokes - stroke;
                float height = t >= 1f ? 0f : EaseFormulas.Evaluate(Ease.OutQuad, stroke % 2 == 0 ? f : 1f - f);
                Vector3 position = from + (endValue - from) * t + Vector3.up * (jumpPower * height);
                if (snapping)
                {
                    position = new Vector3(Mathf.Round(position.x), Mathf.Round(position.y), Mathf.Round(position.z));
                }
                target.position = position;
            });
        }

        // Changes the alpha of the material's colour.
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Fade(target, () => target.color, color => target.color = color, endValue, duration);
        }

        // Tweens the alpha of a colour read by get and written by set (Material, Image).
        internal static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = get().a, t =>
            {
                Color color = get();
                color.a = from + (endValue - from) * t;
                set(color);
            });
        }
    }
}
