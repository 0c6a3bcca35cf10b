// Stand-in for the DOTween plugin (DG.Tweening): the tween classes and their playback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween. A new one plays from the next frame on the hidden runner, unless it is put in a
    /// sequence, which then plays it.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        /// <summary>Length of one loop in seconds.</summary>
        internal float duration;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal float amplitude = EaseCurve.default_amplitude;
        /// <summary>Elastic period as a fraction of the duration; 0 = the ease's default.</summary>
        internal float period;
        internal bool is_independent_update;
        internal TweenCallback on_start;
        internal TweenCallback on_complete;
        /// <summary>The sequence playing this tween, or null when the runner plays it.</summary>
        internal Sequence parent;
        internal bool is_paused;
        internal bool is_killed;
        internal bool is_complete;
        /// <summary>Seconds played so far, over all loops (runner-played tweens).</summary>
        internal float elapsed;
        bool is_startup_done;
        bool is_started;
        int current_loop;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            TweenRunner.Add(this);
        }

        internal bool IsActive
        {
            get { return !is_killed && !is_complete; }
        }

        internal float FullDuration
        {
            get { return duration * loops; }
        }

        /// <summary>
        /// False when the target is a Unity object that has been destroyed.
        /// </summary>
        internal bool IsTargetAlive()
        {
            UnityEngine.Object unity_object = target as UnityEngine.Object;
            return (object)unity_object == null || unity_object;
        }

        /// <summary>
        /// True while this tween, or a tween inside it, is active on the given target.
        /// </summary>
        internal virtual bool HasTarget(object target_or_id)
        {
            return IsActive && target != null && target.Equals(target_or_id);
        }

        /// <summary>
        /// Captures the start values, once.
        /// </summary>
        internal void DoStartup()
        {
            if (!is_startup_done)
            {
                is_startup_done = true;
                Startup();
            }
        }

        /// <summary>
        /// Plays on by seconds (runner-played tweens).
        /// </summary>
        internal void Advance(float seconds)
        {
            elapsed += seconds;
            Goto(elapsed);
        }

        /// <summary>
        /// Jumps to the end values and fires OnComplete.
        /// </summary>
        internal void Complete()
        {
            elapsed = FullDuration;
            Goto(elapsed);
        }

        /// <summary>
        /// Shows the state at a time since the start, over all loops. The first call starts the
        /// tween (start values, OnStart); reaching the end completes it (end values, OnComplete).
        /// </summary>
        internal void Goto(float time)
        {
            if (!is_started)
            {
                is_started = true;
                DoStartup();
                on_start?.Invoke();
            }
            if (time >= FullDuration)
            {
                ApplyEnd();
                is_complete = true;
                on_complete?.Invoke();
                return;
            }
            int loop = Math.Min((int)(time / duration), loops - 1);
            if (loop != current_loop)
            {
                current_loop = loop;
                OnLoopRestart();
            }
            ApplyTime(time - loop * duration);
        }

        /// <summary>
        /// Back to the first loop, not complete (a sequence restarting a loop).
        /// </summary>
        internal virtual void Rewind()
        {
            is_complete = false;
            current_loop = 0;
        }

        internal virtual void Kill()
        {
            is_killed = true;
        }

        internal abstract void Startup();

        /// <summary>
        /// Shows the state at a time within one loop, 0 &lt;= time &lt; duration.
        /// </summary>
        internal abstract void ApplyTime(float time);

        internal abstract void ApplyEnd();

        internal virtual void OnLoopRestart()
        {
        }
    }

    /// <summary>
    /// A tween of one value from its start to its end value.
    /// </summary>
    public abstract class Tweener : Tween
    {
        internal bool is_from;

        internal Tweener(object target, float duration)
            : base(target, duration)
        {
        }

        /// <summary>
        /// Plays from the given end value to the current one; the target jumps to the given
        /// value at once.
        /// </summary>
        internal void SetFrom()
        {
            is_from = true;
            DoStartup();
            Apply(0f);
        }

        /// <summary>
        /// Sets the target to eased progress p (0 = start value, 1 = end value).
        /// </summary>
        internal abstract void Apply(float p);

        internal override void ApplyTime(float time)
        {
            Apply(EaseCurve.Evaluate(ease, time / duration, amplitude, period));
        }

        internal override void ApplyEnd()
        {
            Apply(1f);
        }
    }

    /// <summary>
    /// Tweener over a getter and setter; the start value is read when the tween starts.
    /// </summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        /// <summary>Turns the start value into the end value (relative tweens); null = fixed end.</summary>
        readonly Func<T, T> end_from_start;
        T start_value;
        T end_value;

        internal ValueTweener(object target, float duration, Func<T> getter, Action<T> setter,
            Func<T, T, float, T> lerp, T end_value, Func<T, T> end_from_start = null)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            this.end_value = end_value;
            this.end_from_start = end_from_start;
        }

        internal override void Startup()
        {
            T current = getter();
            if (is_from)
            {
                start_value = end_value;
                end_value = current;
            }
            else
            {
                start_value = current;
                if (end_from_start != null)
                {
                    end_value = end_from_start(current);
                }
            }
        }

        internal override void Apply(float p)
        {
            setter(lerp(start_value, end_value, p));
        }
    }

    /// <summary>
    /// Random shake of a transform's scale around its start scale: a zigzag whose swing shrinks
    /// to nothing, so it ends at the start scale.
    /// </summary>
    internal sealed class ShakeScaleTweener : Tweener
    {
        readonly Transform transform;
        readonly float strength;
        readonly int vibrato;
        readonly float randomness;
        Vector3 start_scale;
        Vector3[] offsets;

        internal ShakeScaleTweener(Transform transform, float duration, float strength, int vibrato, float randomness)
            : base(transform, duration)
        {
            this.transform = transform;
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
            ease = Ease.Linear;
        }

        internal override void Startup()
        {
            start_scale = transform.localScale;
            // vibrato swings per second; each swing turns about half way round, give or take
            // the randomness in degrees.
            int count = Math.Max(2, (int)Math.Round(vibrato * duration));
            offsets = new Vector3[count + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < count; i++)
            {
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                float swing = strength * (1f - (float)i / count);
                float radians = angle * Mathf.PI / 180f;
                offsets[i] = new Vector3((float)Math.Cos(radians) * swing, (float)Math.Sin(radians) * swing, 0f);
            }
        }

        internal override void Apply(float p)
        {
            float position = Mathf.Clamp01(p) * (offsets.Length - 1);
            int index = Math.Min((int)position, offsets.Length - 2);
            Vector3 offset = Vector3.LerpUnclamped(offsets[index], offsets[index + 1], position - index);
            transform.localScale = new Vector3(start_scale.x + offset.x, start_scale.y + offset.y, start_scale.z + offset.z);
        }
    }

    /// <summary>
    /// Tweens and callbacks placed on one timeline. Its time runs linearly; each nested tween
    /// starts (captures its start values, fires OnStart) when the timeline reaches it.
    /// </summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float position;
            public Tween tween;
            public TweenCallback callback;
            public bool is_fired;
        }

        readonly List<Item> items = new List<Item>();
        /// <summary>Where the last tween went in; Join puts the next one there too.</summary>
        float last_position;

        internal Sequence()
            : base(null, 0f)
        {
        }

        internal void Insert(float position, Tween tween)
        {
            if (tween == null || tween == this)
            {
                return;
            }
            tween.parent = this;
            items.Add(new Item { position = position, tween = tween });
            last_position = position;
            duration = Math.Max(duration, position + tween.FullDuration);
        }

        internal void InsertCallback(float position, TweenCallback callback)
        {
            items.Add(new Item { position = position, callback = callback });
        }

        internal float LastPosition
        {
            get { return last_position; }
        }

        internal override bool HasTarget(object target_or_id)
        {
            if (!IsActive)
            {
                return false;
            }
            foreach (Item item in items)
            {
                if (item.tween != null && item.tween.HasTarget(target_or_id))
                {
                    return true;
                }
            }
            return false;
        }

        internal override void Startup()
        {
        }

        internal override void ApplyTime(float time)
        {
            // Counted first, so items added by a callback wait for the next frame.
            int count = items.Count;
            for (int i = 0; i < count; i++)
            {
                Item item = items[i];
                if (time < item.position)
                {
                    continue;
                }
                if (item.tween == null)
                {
                    if (!item.is_fired)
                    {
                        item.is_fired = true;
                        item.callback?.Invoke();
                    }
                }
                else if (item.tween.IsActive)
                {
                    if (item.tween.IsTargetAlive())
                    {
                        item.tween.Goto(time - item.position);
                    }
                    else
                    {
                        item.tween.Kill();
                    }
                }
            }
        }

        internal override void ApplyEnd()
        {
            ApplyTime(duration);
        }

        internal override void OnLoopRestart()
        {
            foreach (Item item in items)
            {
                item.is_fired = false;
                item.tween?.Rewind();
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            OnLoopRestart();
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Item item in items)
            {
                item.tween?.Kill();
            }
        }
    }
}
