using UnityEngine;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// A clip set up with Group, Volume, Loop and IgnorePause, played by Start on its own
    /// AudioSource.
    /// </summary>
    public class AudioStream
    {
        internal readonly AudioClip clip;
        int group = StreamGroup.FX;
        float volume = 1f;
        bool loop;
        internal bool ignore_pause;
        AudioSource source;
        bool is_paused;

        internal AudioStream(AudioClip clip)
        {
            this.clip = clip;
        }

        public AudioStream Group(int group)
        {
            this.group = group;
            return this;
        }

        public AudioStream Volume(float volume)
        {
            this.volume = volume;
            return this;
        }

        public AudioStream Loop(bool loop)
        {
            this.loop = loop;
            return this;
        }

        /// <summary>
        /// PauseManager.SetPause leaves this stream playing.
        /// </summary>
        public AudioStream IgnorePause()
        {
            ignore_pause = true;
            return this;
        }

        /// <summary>
        /// Starts playing, once. Without a clip nothing plays.
        /// </summary>
        public AudioStream Start()
        {
            if (clip == null || source != null)
            {
                return this;
            }
            var container = AudioControllerBase.GetGroup(group);
            container.Add(this);
            source = AudioControllerBase.GetHost().AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume * container.Volume;
            source.loop = loop;
            source.mute = container.IsMuted();
            source.Play();
            return this;
        }

        /// <summary>
        /// Pauses a playing stream, or resumes one paused here.
        /// </summary>
        public void Pause(bool pause)
        {
            if (!source)
            {
                return;
            }
            if (pause && source.isPlaying)
            {
                source.Pause();
                is_paused = true;
            }
            else if (!pause && is_paused)
            {
                source.UnPause();
                is_paused = false;
            }
        }

        internal bool IsPlaying()
        {
            return source && source.isPlaying;
        }

        /// <summary>
        /// Playing or paused: not yet finished or stopped.
        /// </summary>
        internal bool IsAlive()
        {
            return source && (source.isPlaying || is_paused);
        }

        internal void SetMute(bool mute)
        {
            if (source)
            {
                source.mute = mute;
            }
        }

        /// <summary>
        /// Stops the stream for good and removes its source.
        /// </summary>
        internal void Stop()
        {
            if (source)
            {
                source.Stop();
                Object.Destroy(source);
            }
            is_paused = false;
        }
    }
}
