// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource (state and timing only, no sound; an unmuted start is logged).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float clip_length;

        public float length => clip_length;

        /// <summary>Clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { object_name = name, clip_length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    /// <summary>Plays a clip in unscaled time; a non-looping source stops after clip.length.</summary>
    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> playing = new List<AudioSource>();
        [System.NonSerialized]
        private bool is_playing;
        [System.NonSerialized]
        private bool is_paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float time { get; set; }
        public bool isPlaying => is_playing && !is_paused;

        /// <summary>Starts the clip from the beginning (not on an inactive or disabled source, as in Unity).</summary>
        public void Play()
        {
            if (game_object is not null && !isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            time = 0f;
            is_paused = false;
            is_playing = clip is not null;
            if (is_playing && !playing.Contains(this))
            {
                playing.Add(this);
            }
            if (is_playing && !mute)
            {
                Debug.Log("Audio: play " + clip.name);
            }
        }

        public void Stop()
        {
            is_playing = false;
            is_paused = false;
            time = 0f;
            playing.Remove(this);
        }

        public void Pause()
        {
            is_paused = true;
        }

        public void UnPause()
        {
            is_paused = false;
        }

        /// <summary>Advances every playing source by the frame's unscaled time.</summary>
        internal static void AdvanceAll(float seconds)
        {
            foreach (AudioSource source in playing.ToArray())
            {
                if (source.destroyed || source.clip is null)
                {
                    source.is_playing = false;
                    playing.Remove(source);
                    continue;
                }
                if (source.is_paused)
                {
                    continue;
                }
                source.time += seconds;
                float length = source.clip.length;
                if (source.time >= length)
                {
                    if (source.loop && length > 0f)
                    {
                        source.time %= length;
                    }
                    else
                    {
                        source.Stop();
                    }
                }
            }
        }
    }
}
