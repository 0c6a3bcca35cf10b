// Stand-in for the DOTween plugin (DG.Tweening): the shortcut, settings and control extension methods.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Transform tweens. Start values are read when the tween starts.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, duration, () => target.localScale,
                value => target.localScale = value, Vector3.LerpUnclamped, endValue);
        }

        /// <summary>
        /// Scales all three axes to the same value.
        /// </summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, duration, () => target.localPosition,
                value => target.localPosition = value, Vector3.LerpUnclamped, endValue);
        }

        /// <summary>
        /// Moves local x only; snapping rounds it to whole units.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, duration, () => target.localPosition.x, value =>
            {
                Vector3 position = target.localPosition;
                position.x = snapping ? Mathf.Round(value) : value;
                target.localPosition = position;
            }, EaseCurve.Lerp, endValue);
        }

        /// <summary>
        /// Moves local y only.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, duration, () => target.localPosition.y, value =>
            {
                Vector3 position = target.localPosition;
                position.y = value;
                target.localPosition = position;
            }, EaseCurve.Lerp, endValue);
        }

        /// <summary>
        /// Rotates the local Euler angles: to endValue the short way round (Fast), or by endValue
        /// degrees added to the start angles (LocalAxisAdd, so 360 is a full turn).
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3, Vector3> end_from_start;
            if (mode == RotateMode.LocalAxisAdd)
            {
                end_from_start = start => new Vector3(start.x + endValue.x, start.y + endValue.y, start.z + endValue.z);
            }
            else
            {
                end_from_start = start => new Vector3(start.x + ShortTurn(start.x, endValue.x),
                    start.y + ShortTurn(start.y, endValue.y), start.z + ShortTurn(start.z, endValue.z));
            }
            return new ValueTweener<Vector3>(target, duration, () => target.localEulerAngles,
                value => target.localEulerAngles = value, Vector3.LerpUnclamped, endValue, end_from_start);
        }

        /// <summary>
        /// Shakes the local scale at random and returns it to the start scale. vibrato = swings
        /// per second, randomness = degrees of spread of each swing's direction.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            return new ShakeScaleTweener(target, duration, strength, vibrato, randomness);
        }

        /// <summary>
        /// Degrees from one angle to another the short way, in (-180, 180].
        /// </summary>
        static float ShortTurn(float from, float to)
        {
            float turn = (to - from) % 360f;
            if (turn > 180f)
            {
                turn -= 360f;
            }
            else if (turn <= -180f)
            {
                turn += 360f;
            }
            return turn;
        }
    }

    /// <summary>
    /// Renderer tweens.
    /// </summary>
    public static class ShortcutExtensions43
    {
        /// <summary>
        /// Tweens the colour's alpha only.
        /// </summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, duration, () => target.color.a, value =>
            {
                Color color = target.color;
                color.a = value;
                target.color = color;
            }, EaseCurve.Lerp, endValue);
        }
    }

    /// <summary>
    /// Settings set while building a tween; each returns the tween for chaining.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Sets the ease with the default overshoot/amplitude and period. A sequence plays its
        /// time linearly whatever its ease.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t.SetEase(ease, EaseCurve.default_amplitude, 0f);
        }

        /// <summary>
        /// Sets the ease; amplitude is OutBack's overshoot or the elastic amplitude, period the
        /// elastic period as a fraction of the duration.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            t.amplitude = amplitude;
            t.period = period;
            return t;
        }

        /// <summary>
        /// True: plays on unscaled time, so it runs while Time.timeScale is 0.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.is_independent_update = isIndependentUpdate;
            return t;
        }

        /// <summary>
        /// Plays the tween loops times, each from the start; OnComplete fires after the last.
        /// Counts below 1 play once.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = Math.Max(1, loops);
            return t;
        }

        /// <summary>
        /// Fires once, when the tween starts playing.
        /// </summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.on_start = action;
            return t;
        }

        /// <summary>
        /// Fires when the tween reaches its end (not when killed).
        /// </summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.on_complete = action;
            return t;
        }

        /// <summary>
        /// Plays from the given end value to the current value; the target jumps to the given
        /// value at once.
        /// </summary>
        public static Tweener From(this Tweener t)
        {
            t.SetFrom();
            return t;
        }

        /// <summary>
        /// Puts the tween at the end of the sequence.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s.duration, t);
            return s;
        }

        /// <summary>
        /// Puts the tween at the start of the last appended or joined one.
        /// </summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.LastPosition, t);
            return s;
        }

        /// <summary>
        /// Calls back when the sequence reaches its current end.
        /// </summary>
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.InsertCallback(s.duration, callback);
            return s;
        }
    }

    /// <summary>
    /// Control of a tween after it is built.
    /// </summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// Stops the tween where it is, without OnComplete; a sequence's tweens stop with it.
        /// </summary>
        public static void Kill(this Tween t)
        {
            t.Kill();
        }
    }
}
