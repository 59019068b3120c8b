// Stand-in for DOTween (Demigiant): ease curves, each family from its "in" curve (out and in-out mirrored).
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        public static float Evaluate(Ease ease, float t)
        {
            int e = ease == Ease.Unset ? (int)Ease.OutQuad : (int)ease;
            // Flash eases run linear here; DOTween gives them their own curves.
            if (e < (int)Ease.InSine || e > (int)Ease.InOutBounce)
            {
                return t;
            }
            int family = (e - 2) / 3;
            switch ((e - 2) % 3)
            {
                case 0: return In(family, t);
                case 1: return 1 - In(family, 1 - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return (float)(1 - Math.Sqrt(Math.Max(0, 1 - t * t)));
                case 7: return t <= 0 || t >= 1 ? t : (float)(-Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                // Overshoot is fixed here; DOTween takes it from each tween's settings.
                case 8: return t * t * (2.70158f * t - 1.70158f);
                case 9: return 1 - BounceOut(1 - t);
                default: return (float)Math.Pow(t, family + 1);
            }
        }

        private static float BounceOut(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
