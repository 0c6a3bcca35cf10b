// Stand-in for the DOTween plugin (DG.Tweening): the easing formulas.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Maps linear progress 0..1 to eased progress (0 at the start, exactly 1 at the end).
    /// </summary>
    internal static class EaseCurve
    {
        /// <summary>
        /// Default OutBack overshoot and elastic amplitude.
        /// </summary>
        internal const float default_amplitude = 1.70158f;

        /// <summary>
        /// Unclamped linear interpolation of numbers (eases may overshoot).
        /// </summary>
        internal static float Lerp(float from, float to, float p)
        {
            return from + (to - from) * p;
        }

        /// <summary>
        /// Eased progress for linear progress t. Amplitude is OutBack's overshoot or the elastic
        /// amplitude; period (elastic) is a fraction of the duration, 0 = default.
        /// </summary>
        internal static float Evaluate(Ease ease, float t, float amplitude, float period)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return u * u * ((amplitude + 1f) * u + amplitude) + 1f;
                }
                case Ease.OutElastic:
                    return Decay(t) * Wave(t, amplitude, period > 0f ? period : 0.3f) + 1f;
                case Ease.InOutElastic:
                {
                    // Two halves of the same wave: growing into the middle, decaying after it.
                    float u = t * 2f - 1f;
                    float p = period > 0f ? period : 0.45f;
                    if (u < 0f)
                    {
                        return -0.5f * Decay(-u) * Wave(u, amplitude, p);
                    }
                    return 0.5f * Decay(u) * Wave(u, amplitude, p) + 1f;
                }
                default:
                    return t * (2f - t);
            }
        }

        /// <summary>
        /// Envelope of the elastic eases: 1 at time 0, about 0.001 at time 1.
        /// </summary>
        static float Decay(float time)
        {
            return (float)Math.Pow(2.0, -10.0 * time);
        }

        /// <summary>
        /// Sine scaled by the amplitude (at least 1), phase-shifted so it is -1 at time 0. The
        /// period is a fraction of the tween's duration.
        /// </summary>
        static float Wave(float time, float amplitude, float period)
        {
            double a = Math.Max(1.0, amplitude);
            double shift = period / (2.0 * Math.PI) * Math.Asin(1.0 / a);
            return (float)(a * Math.Sin((time - shift) * 2.0 * Math.PI / period));
        }
    }
}
