using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL.Audio;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Game pause: stops game time and the sounding streams that do not ignore pause; lifting it
    /// also plays again the tweens that DOTween.PauseAll stopped.
    /// </summary>
    public static class PauseManager
    {
        /// <summary>
        /// Streams paused by SetPause(true), resumed by SetPause(false).
        /// </summary>
        static readonly List<AudioStream> paused_streams = new List<AudioStream>();

        public static void SetPause(bool pause)
        {
            Time.timeScale = pause ? 0f : 1f;
            if (pause)
            {
                foreach (var group in AudioControllerBase.AllGroups())
                {
                    foreach (var stream in group.GetAllPlaying())
                    {
                        if (!stream.ignore_pause)
                        {
                            stream.Pause(true);
                            paused_streams.Add(stream);
                        }
                    }
                }
            }
            else
            {
                foreach (var stream in paused_streams)
                {
                    stream.Pause(false);
                }
                paused_streams.Clear();
                DOTween.PlayAll();
            }
        }
    }
}
