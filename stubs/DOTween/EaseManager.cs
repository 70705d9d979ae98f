// Stand-in for DOTween (DG.Tweening.Core): ease evaluation (Penner equations, custom curves, approximate Flash eases).
using System;

namespace DG.Tweening.Core
{
    internal static class EaseManager
    {
        private const float HalfPi = (float)(Math.PI / 2), Pi = (float)Math.PI, TwoPi = (float)(Math.PI * 2);

        internal static float Evaluate(Tween t, float x)
        {
            if (t.easeCurve != null) return t.easeCurve.Evaluate(x);
            float period = t.easePeriod != 0 && t.duration > 0 ? t.easePeriod / t.duration : 0;
            return Evaluate(t.easeType, x, t.easeOvershoot, period);
        }

        private static float Pow2(float e) => (float)Math.Pow(2, e);

        private static float OutBounce(float x)
        {
            if (x < 1 / 2.75f) return 7.5625f * x * x;
            if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
            if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
            x -= 2.625f / 2.75f; return 7.5625f * x * x + 0.984375f;
        }

        private static float ElasticShift(ref float a, float p) =>
            a < 1 ? (a = 1) * p / 4 : p / TwoPi * (float)Math.Asin(1 / a);

        // Approximation: an odd number of linear flashes (so the ease ends at 1), shaped per flash.
        private static float Flash(Ease ease, float x, float count)
        {
            int n = Math.Max(1, (int)count);
            if (n % 2 == 0) n++;
            float seg = x * n;
            int k = Math.Min(n - 1, Math.Max(0, (int)Math.Floor(seg)));
            float f = seg - k, tri = k % 2 == 0 ? f : 1 - f;
            switch (ease)
            {
                case Ease.InFlash: return tri * tri;
                case Ease.OutFlash: return 1 - (1 - tri) * (1 - tri);
                case Ease.InOutFlash: return tri < 0.5f ? 2 * tri * tri : 1 - 2 * (1 - tri) * (1 - tri);
                default: return tri;
            }
        }

        internal static float Evaluate(Ease ease, float x, float s, float period)
        {
            float f;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1 - (float)Math.Cos(x * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(x * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Pi * x) - 1);
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return -x * (x - 2);
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : -1 + (4 - 2 * x) * x;
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: f = x - 1; return f * f * f + 1;
                case Ease.InOutCubic: if (x < 0.5f) return 4 * x * x * x; f = 2 * x - 2; return 0.5f * f * f * f + 1;
                case Ease.InQuart: return x * x * x * x;
                case Ease.OutQuart: f = x - 1; return 1 - f * f * f * f;
                case Ease.InOutQuart: if (x < 0.5f) return 8 * x * x * x * x; f = x - 1; return 1 - 8 * f * f * f * f;
                case Ease.InQuint: return x * x * x * x * x;
                case Ease.OutQuint: f = x - 1; return f * f * f * f * f + 1;
                case Ease.InOutQuint: if (x < 0.5f) return 16 * x * x * x * x * x; f = x - 1; return 1 + 16 * f * f * f * f * f;
                case Ease.InExpo: return x <= 0 ? 0 : Pow2(10 * (x - 1));
                case Ease.OutExpo: return x >= 1 ? 1 : 1 - Pow2(-10 * x);
                case Ease.InOutExpo:
                    if (x <= 0) return 0;
                    if (x >= 1) return 1;
                    return x < 0.5f ? 0.5f * Pow2(20 * x - 10) : 0.5f * (2 - Pow2(-20 * x + 10));
                case Ease.InCirc: return -((float)Math.Sqrt(1 - x * x) - 1);
                case Ease.OutCirc: f = x - 1; return (float)Math.Sqrt(1 - f * f);
                case Ease.InOutCirc:
                    if (x < 0.5f) return -0.5f * ((float)Math.Sqrt(1 - 4 * x * x) - 1);
                    f = 2 * x - 2; return 0.5f * ((float)Math.Sqrt(1 - f * f) + 1);
                case Ease.InElastic:
                {
                    if (x <= 0) return 0;
                    if (x >= 1) return 1;
                    float p = period == 0 ? 0.3f : period, a = s, sh = ElasticShift(ref a, p);
                    x -= 1;
                    return -(a * Pow2(10 * x) * (float)Math.Sin((x - sh) * TwoPi / p));
                }
                case Ease.OutElastic:
                {
                    if (x <= 0) return 0;
                    if (x >= 1) return 1;
                    float p = period == 0 ? 0.3f : period, a = s, sh = ElasticShift(ref a, p);
                    return a * Pow2(-10 * x) * (float)Math.Sin((x - sh) * TwoPi / p) + 1;
                }
                case Ease.InOutElastic:
                {
                    if (x <= 0) return 0;
                    if (x >= 1) return 1;
                    float p = period == 0 ? 0.45f : period, a = s, sh = ElasticShift(ref a, p);
                    x = x * 2 - 1;
                    if (x < 0) return -0.5f * (a * Pow2(10 * x) * (float)Math.Sin((x - sh) * TwoPi / p));
                    return a * Pow2(-10 * x) * (float)Math.Sin((x - sh) * TwoPi / p) * 0.5f + 1;
                }
                case Ease.InBack: return x * x * ((s + 1) * x - s);
                case Ease.OutBack: f = x - 1; return f * f * ((s + 1) * f + s) + 1;
                case Ease.InOutBack:
                {
                    float s2 = s * 1.525f;
                    x *= 2;
                    if (x < 1) return 0.5f * (x * x * ((s2 + 1) * x - s2));
                    x -= 2; return 0.5f * (x * x * ((s2 + 1) * x + s2) + 2);
                }
                case Ease.InBounce: return 1 - OutBounce(1 - x);
                case Ease.OutBounce: return OutBounce(x);
                case Ease.InOutBounce: return x < 0.5f ? 0.5f * (1 - OutBounce(1 - 2 * x)) : 0.5f * OutBounce(2 * x - 1) + 0.5f;
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                // Only the overshoot value is used, as the flash count; the period, which DOTween
                // uses as the flash power, never reaches this branch.
                case Ease.InOutFlash: return Flash(ease, x, s);
                case Ease.INTERNAL_Zero: return 1;
                case Ease.INTERNAL_Custom: return x;
                default: return -x * (x - 2);
            }
        }
    }
}
