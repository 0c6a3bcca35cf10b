using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// Plays clips in numbered groups of streams. The streams play on AudioSources of a hidden
    /// object that survives scene loads; it is made on first use and made again if destroyed.
    /// </summary>
    public class AudioControllerBase : MonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs key of the mute chosen with MuteAllStreams, 1 for muted.
        /// </summary>
        const string MUTE_KEY = "OBTAVEL.Audio.Muted";

        static AudioControllerBase host;
        static readonly Dictionary<int, AudioStreamContainer> groups = new Dictionary<int, AudioStreamContainer>();

        /// <summary>
        /// The object holding the sources. When it has been destroyed its sources went with it, so
        /// the groups start over, muted as remembered.
        /// </summary>
        internal static GameObject GetHost()
        {
            if (!host)
            {
                groups.Clear();
                var host_object = new GameObject("AudioController");
                DontDestroyOnLoad(host_object);
                host = host_object.AddComponent<AudioControllerBase>();
            }
            return host.gameObject;
        }

        /// <summary>
        /// The group with this number, made on first use. The MUSIC group starts Solo.
        /// </summary>
        public static AudioStreamContainer GetGroup(int group)
        {
            // Called first so a lost host clears the groups before the lookup.
            GetHost();
            AudioStreamContainer container;
            if (!groups.TryGetValue(group, out container))
            {
                container = new AudioStreamContainer(group == StreamGroup.MUSIC, PlayerPrefs.GetInt(MUTE_KEY, 0) == 1);
                groups.Add(group, container);
            }
            return container;
        }

        /// <summary>
        /// A stream of the clip to set up and Start. Group FX, volume 1, no loop by default.
        /// </summary>
        public static AudioStream Play(AudioClip clip)
        {
            return new AudioStream(clip);
        }

        /// <summary>
        /// Plays the clip in the MUSIC group. When the same clip already plays there it goes on.
        /// </summary>
        public static AudioStream PlayMusic(AudioClip clip, float volume, bool loop = true)
        {
            if (clip != null)
            {
                foreach (var stream in GetGroup(StreamGroup.MUSIC).GetAllPlaying())
                {
                    if (stream.clip == clip)
                    {
                        return stream;
                    }
                }
            }
            return Play(clip).Group(StreamGroup.MUSIC).Volume(volume).Loop(loop).Start();
        }

        /// <summary>
        /// Mutes or unmutes every group, and remembers it for groups made later and next launches.
        /// </summary>
        public static void MuteAllStreams(bool mute)
        {
            PlayerPrefs.SetInt(MUTE_KEY, mute ? 1 : 0);
            PlayerPrefs.Save();
            GetHost();
            foreach (var container in groups.Values)
            {
                container.SetMuted(mute);
            }
        }

        /// <summary>
        /// The groups made so far, for PauseManager.
        /// </summary>
        internal static IEnumerable<AudioStreamContainer> AllGroups()
        {
            GetHost();
            return new List<AudioStreamContainer>(groups.Values);
        }
    }
}
