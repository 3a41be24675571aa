// Stand-in for DOTween: the easing equations (Robert Penner's, normalised to 0..1) and AnimationCurve eases.
using System;
using UnityEngine;

namespace DG.Tweening.Core.Easing
{
    /// <summary>Evaluates an ease at a normalised time.</summary>
    public static class EaseManager
    {
        private const float HalfPi = (float)(Math.PI / 2);
        private const float TwoPi = (float)(Math.PI * 2);

        /// <summary>Eases the normalised time t (0..1) with the given ease.</summary>
        public static float Evaluate(Ease ease, float t, float overshootOrAmplitude, float period)
        {
            if (t <= 0f) return ease == Ease.INTERNAL_Zero ? 1f : 0f;
            if (t >= 1f) return 1f;
            float s = overshootOrAmplitude;
            switch (ease)
            {
                case Ease.Linear:
                case Ease.Unset:
                case Ease.INTERNAL_Custom:
                    return t;
                case Ease.INTERNAL_Zero:
                    return 1f;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine:
                    return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    {
                        float u = t - 1f;
                        return u * u * u + 1f;
                    }
                case Ease.InOutCubic:
                    {
                        if (t < 0.5f) return 4f * t * t * t;
                        float u = 2f * t - 2f;
                        return 0.5f * u * u * u + 1f;
                    }
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutQuart:
                    {
                        float u = t - 1f;
                        return 1f - u * u * u * u;
                    }
                case Ease.InOutQuart:
                    {
                        if (t < 0.5f) return 8f * t * t * t * t;
                        float u = t - 1f;
                        return 1f - 8f * u * u * u * u;
                    }
                case Ease.InQuint:
                    return t * t * t * t * t;
                case Ease.OutQuint:
                    {
                        float u = t - 1f;
                        return u * u * u * u * u + 1f;
                    }
                case Ease.InOutQuint:
                    {
                        if (t < 0.5f) return 16f * t * t * t * t * t;
                        float u = 2f * t - 2f;
                        return 0.5f * u * u * u * u * u + 1f;
                    }
                case Ease.InExpo:
                    return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo:
                    return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t < 0.5f
                        ? 0.5f * (float)Math.Pow(2, 20 * t - 10)
                        : 0.5f * (2f - (float)Math.Pow(2, -20 * t + 10));
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc:
                    {
                        float u = t - 1f;
                        return (float)Math.Sqrt(1 - u * u);
                    }
                case Ease.InOutCirc:
                    {
                        if (t < 0.5f) return 0.5f * (1f - (float)Math.Sqrt(1 - 4 * t * t));
                        float u = 2f * t - 2f;
                        return 0.5f * ((float)Math.Sqrt(1 - u * u) + 1f);
                    }
                case Ease.InElastic:
                    return 1f - Elastic(1f - t, s, period);
                case Ease.OutElastic:
                    return Elastic(t, s, period);
                case Ease.InOutElastic:
                    return t < 0.5f
                        ? 0.5f * (1f - Elastic(1f - 2f * t, s, period <= 0f ? 0.45f : period))
                        : 0.5f + 0.5f * Elastic(2f * t - 1f, s, period <= 0f ? 0.45f : period);
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    {
                        float u = t - 1f;
                        return u * u * ((s + 1f) * u + s) + 1f;
                    }
                case Ease.InOutBack:
                    {
                        float s2 = s * 1.525f;
                        if (t < 0.5f)
                        {
                            float u = 2f * t;
                            return 0.5f * (u * u * ((s2 + 1f) * u - s2));
                        }
                        float v = 2f * t - 2f;
                        return 0.5f * (v * v * ((s2 + 1f) * v + s2) + 2f);
                    }
                case Ease.InBounce:
                    return 1f - Bounce(1f - t);
                case Ease.OutBounce:
                    return Bounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash:
                    // The period argument is not passed to the Flash eases in this stub, so it has
                    // no effect. In DOTween, period sets how strongly the flashes ease in or out.
                    return Flash(ease, t, s);
                default:
                    return t;
            }
        }

        /// <summary>Eases a tween's normalised time with its ease, curve or custom function.</summary>
        internal static float Evaluate(Tween t, float time)
        {
            if (t.customEase != null) return t.customEase(time * t.duration, t.duration, t.easeOvershootOrAmplitude, t.easePeriod);
            if (t.easeCurve != null) return t.easeCurve.Evaluate(Mathf.Clamp01(time));
            return Evaluate(t.easeType, time, t.easeOvershootOrAmplitude, t.easePeriod);
        }

        /// <summary>Out-elastic at t with the given amplitude and period.</summary>
        private static float Elastic(float t, float amplitude, float period)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            float p = period <= 0f ? 0.3f : period;
            float a = amplitude;
            float shift;
            if (a < 1f)
            {
                a = 1f;
                shift = p / 4f;
            }
            else
            {
                shift = p / TwoPi * (float)Math.Asin(1f / a);
            }
            return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - shift) * TwoPi / p) + 1f;
        }

        /// <summary>Out-bounce at t.</summary>
        private static float Bounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        /// <summary>Flash eases: the value flashes between start and end (overshoot = number of flashes) and settles at the end.</summary>
        private static float Flash(Ease ease, float t, float flashes)
        {
            int count = Math.Max(1, (int)Math.Round(flashes));
            float wave = 0.5f - 0.5f * (float)Math.Cos(Math.PI * count * t);
            float settle = t;
            switch (ease)
            {
                case Ease.InFlash: settle = t * t; break;
                case Ease.OutFlash: settle = 1f - (1f - t) * (1f - t); break;
                case Ease.InOutFlash: settle = t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t); break;
            }
            return Mathf.Lerp(wave, t, settle);
        }
    }
}
