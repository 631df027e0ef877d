// Stand-in for DOTween's Ease (library not available here): the ease types and their formulas.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    // The standard easing formulas on a time fraction t in [0, 1].
    internal static class EaseFormulas
    {
        /// <summary>
        /// This value is fixed for every Back ease here. DOTween reads the tween's own overshoot,
        /// which starts at this value and can be changed through SetEase.
        /// </summary>
        private const float Overshoot = 1.70158f;
        private const double Pi = Math.PI;

        public static float Evaluate(Ease ease, float t)
        {
            double x = t;
            switch (ease)
            {
                case Ease.Linear:
                // No custom curve or function is kept here, so INTERNAL_Custom runs linear.
                // DOTween would evaluate the tween's own AnimationCurve or ease function.
                case Ease.INTERNAL_Custom:
                    return t;
                case Ease.INTERNAL_Zero:
                    return 1f;
                case Ease.InSine:
                    return (float)(1 - Math.Cos(x * Pi / 2));
                case Ease.OutSine:
                    return (float)Math.Sin(x * Pi / 2);
                case Ease.InOutSine:
                    return (float)(-(Math.Cos(Pi * x) - 1) / 2);
                case Ease.InQuad:
                case Ease.InCubic:
                case Ease.InQuart:
                case Ease.InQuint:
                    return (float)Math.Pow(x, Power(ease));
                case Ease.OutQuad:
                case Ease.OutCubic:
                case Ease.OutQuart:
                case Ease.OutQuint:
                    return (float)(1 - Math.Pow(1 - x, Power(ease)));
                case Ease.InOutQuad:
                case Ease.InOutCubic:
                case Ease.InOutQuart:
                case Ease.InOutQuint:
                    return (float)(x < 0.5 ? Math.Pow(2, Power(ease) - 1) * Math.Pow(x, Power(ease)) : 1 - Math.Pow(-2 * x + 2, Power(ease)) / 2);
                case Ease.InExpo:
                    return x <= 0 ? 0f : (float)Math.Pow(2, 10 * x - 10);
                case Ease.OutExpo:
                    return x >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo:
                    return x <= 0 ? 0f : x >= 1 ? 1f : (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.InCirc:
                    return (float)(1 - Math.Sqrt(1 - x * x));
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc:
                    return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                // Amplitude and period are fixed in all three Elastic formulas here. DOTween takes
                // them from the arguments given to SetEase.
                case Ease.InElastic:
                    return x <= 0 ? 0f : x >= 1 ? 1f : (float)(-Math.Pow(2, 10 * x - 10) * Math.Sin((x * 10 - 10.75) * 2 * Pi / 3));
                case Ease.OutElastic:
                    return x <= 0 ? 0f : x >= 1 ? 1f : (float)(Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * 2 * Pi / 3) + 1);
                case Ease.InOutElastic:
                    return x <= 0 ? 0f : x >= 1 ? 1f : (float)(x < 0.5
                        ? -(Math.Pow(2, 20 * x - 10) * Math.Sin((20 * x - 11.125) * 2 * Pi / 4.5)) / 2
                        : Math.Pow(2, -20 * x + 10) * Math.Sin((20 * x - 11.125) * 2 * Pi / 4.5) / 2 + 1);
                case Ease.InBack:
                    return (float)((Overshoot + 1) * x * x * x - Overshoot * x * x);
                case Ease.OutBack:
                    return (float)(1 + (Overshoot + 1) * Math.Pow(x - 1, 3) + Overshoot * Math.Pow(x - 1, 2));
                case Ease.InOutBack:
                    double c = Overshoot * 1.525;
                    return (float)(x < 0.5
                        ? Math.Pow(2 * x, 2) * ((c + 1) * 2 * x - c) / 2
                        : (Math.Pow(2 * x - 2, 2) * ((c + 1) * (x * 2 - 2) + c) + 2) / 2);
                case Ease.InBounce:
                    return 1f - OutBounce(1 - x);
                case Ease.OutBounce:
                    return OutBounce(x);
                case Ease.InOutBounce:
                    return (float)(x < 0.5 ? (1 - OutBounce(1 - 2 * x)) / 2 : (1 + OutBounce(2 * x - 1)) / 2);
                // The number of flashes and their power are fixed here. DOTween takes them from
                // the overshoot and period given to SetEase.
                case Ease.Flash:
                    return Flashes(x);
                case Ease.InFlash:
                    return (float)(Flashes(x) * x);
                case Ease.OutFlash:
                    return (float)(1 - (1 - Flashes(x)) * (1 - x));
                case Ease.InOutFlash:
                    return (float)(x < 0.5 ? Flashes(x) * 2 * x : 1 - (1 - Flashes(x)) * (2 - 2 * x));
                default:
                    return Evaluate(Ease.OutQuad, t);
            }
        }

        private static int Power(Ease ease)
        {
            return ease <= Ease.InOutQuad ? 2 : ease <= Ease.InOutCubic ? 3 : ease <= Ease.InOutQuart ? 4 : 5;
        }

        private static float OutBounce(double x)
        {
            const double n = 7.5625;
            const double d = 2.75;
            if (x < 1 / d)
            {
                return (float)(n * x * x);
            }
            if (x < 2 / d)
            {
                x -= 1.5 / d;
                return (float)(n * x * x + 0.75);
            }
            if (x < 2.5 / d)
            {
                x -= 2.25 / d;
                return (float)(n * x * x + 0.9375);
            }
            x -= 2.625 / d;
            return (float)(n * x * x + 0.984375);
        }

        // Flash eases: the value goes 0 -> 1 -> 0 -> 1 in three even strokes.
        private static float Flashes(double x)
        {
            if (x >= 1)
            {
                return 1f;
            }
            double stroke = x * 3;
            int index = (int)stroke;
            double f = stroke - index;
            return (float)(index % 2 == 0 ? f : 1 - f);
        }
    }
}
