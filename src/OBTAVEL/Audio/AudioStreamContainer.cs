using System.Collections.Generic;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// One group of streams: its volume, mute and Solo mode (one stream at a time).
    /// </summary>
    public class AudioStreamContainer
    {
        readonly List<AudioStream> streams = new List<AudioStream>();
        bool is_muted;

        internal AudioStreamContainer(bool solo, bool muted)
        {
            Solo = solo;
            is_muted = muted;
        }

        /// <summary>
        /// When set, a stream starting in the group stops the others.
        /// </summary>
        public bool Solo { get; set; }

        /// <summary>
        /// Multiplies the volume of the streams started in the group.
        /// </summary>
        public float Volume { get; } = 1f;

        public bool IsMuted()
        {
            return is_muted;
        }

        /// <summary>
        /// The streams now sounding, paused ones not included. A fixed list, so it can be walked
        /// again after pausing them.
        /// </summary>
        public IEnumerable<AudioStream> GetAllPlaying()
        {
            RemoveFinished();
            return streams.FindAll(stream => stream.IsPlaying());
        }

        /// <summary>
        /// Stops every stream of the group whose clip has this name.
        /// </summary>
        public void StopSound(string clip_name)
        {
            foreach (var stream in streams.FindAll(stream => stream.clip.name == clip_name))
            {
                stream.Stop();
                streams.Remove(stream);
            }
        }

        internal void SetMuted(bool muted)
        {
            is_muted = muted;
            foreach (var stream in streams)
            {
                stream.SetMute(muted);
            }
        }

        /// <summary>
        /// Takes in a stream that starts now; a Solo group stops the rest first.
        /// </summary>
        internal void Add(AudioStream stream)
        {
            RemoveFinished();
            if (Solo)
            {
                foreach (var other in streams)
                {
                    other.Stop();
                }
                streams.Clear();
            }
            streams.Add(stream);
        }

        void RemoveFinished()
        {
            foreach (var stream in streams.FindAll(stream => !stream.IsAlive()))
            {
                stream.Stop();
                streams.Remove(stream);
            }
        }
    }
}
