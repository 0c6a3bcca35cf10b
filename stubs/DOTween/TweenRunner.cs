// Stand-in for the DOTween plugin (DG.Tweening): the hidden component that plays tweens each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Plays the tweens not held by a sequence, in its Update. Lives on a DontDestroyOnLoad object
    /// made on first use and made again when destroyed; the tweens it held die with it.
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;

        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (!instance)
            {
                GameObject holder = new GameObject("[DOTween]");
                DontDestroyOnLoad(holder);
                instance = holder.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tween);
        }

        /// <summary>
        /// The active tweens the runner plays (paused ones too), as a copy.
        /// </summary>
        internal static List<Tween> Active()
        {
            List<Tween> active = new List<Tween>();
            if (instance)
            {
                foreach (Tween tween in instance.tweens)
                {
                    if (tween.IsActive && tween.parent == null)
                    {
                        active.Add(tween);
                    }
                }
            }
            return active;
        }

        void Update()
        {
            foreach (Tween tween in Active())
            {
                // An earlier tween's callback may have killed or completed this one.
                if (!tween.IsActive || tween.is_paused)
                {
                    continue;
                }
                if (!tween.IsTargetAlive())
                {
                    tween.Kill();
                    continue;
                }
                float seconds = tween.is_independent_update ? Time.unscaledDeltaTime : Time.deltaTime;
                try
                {
                    tween.Advance(seconds);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: a failing tween is logged and dropped.
                    Debug.LogException(e);
                    tween.Kill();
                }
            }
            tweens.RemoveAll(tween => !tween.IsActive || tween.parent != null);
        }
    }
}
