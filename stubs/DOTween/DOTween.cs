// Stand-in for the DOTween plugin (DG.Tweening): the DOTween and DOVirtual entry points.
namespace DG.Tweening
{
    /// <summary>
    /// Global tween controls and sequence creation.
    /// </summary>
    public static class DOTween
    {
        /// <summary>
        /// A new empty sequence; with nothing added it completes on its first frame.
        /// </summary>
        public static Sequence Sequence()
        {
            return new DG.Tweening.Sequence();
        }

        /// <summary>
        /// Pauses every playing tween; returns how many. Tweens made later play normally.
        /// </summary>
        public static int PauseAll()
        {
            return SetPausedAll(true);
        }

        /// <summary>
        /// Plays every paused tween again from where it stopped; returns how many.
        /// </summary>
        public static int PlayAll()
        {
            return SetPausedAll(false);
        }

        static int SetPausedAll(bool paused)
        {
            int count = 0;
            foreach (Tween tween in TweenRunner.Active())
            {
                if (tween.is_paused != paused)
                {
                    tween.is_paused = paused;
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Sends every active tween, paused ones too, to its end values and fires its OnComplete;
        /// returns how many. Tweens made by those callbacks play normally.
        /// </summary>
        public static int CompleteAll()
        {
            int count = 0;
            foreach (Tween tween in TweenRunner.Active())
            {
                if (!tween.IsActive)
                {
                    continue;
                }
                if (!tween.IsTargetAlive())
                {
                    tween.Kill();
                    continue;
                }
                tween.Complete();
                count++;
            }
            return count;
        }

        /// <summary>
        /// True when an active tween (paused or not, nested in a sequence or not) has this target.
        /// </summary>
        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween tween in TweenRunner.Active())
            {
                if (tween.HasTarget(targetOrId))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Tweens without a target object.
    /// </summary>
    public static class DOVirtual
    {
        /// <summary>
        /// Calls back after delay seconds of scaled time (unscaled after SetUpdate(true)).
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            Tweener tween = new ValueTweener<float>(null, delay, () => 0f, value => { }, EaseCurve.Lerp, 0f);
            tween.ease = Ease.Linear;
            tween.on_complete = callback;
            return tween;
        }

        /// <summary>
        /// Tweens a number from one value to another, passing each frame's value to the callback.
        /// </summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new ValueTweener<float>(null, duration, () => from, value => onVirtualUpdate(value), EaseCurve.Lerp, to);
        }
    }
}
