using OBTAVEL.Audio;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The audio controller of the game: the AudioControllerBase statics plus a one-call PlaySound.
    /// </summary>
    public class AudioController : AudioControllerBase
    {
        /// <summary>
        /// Starts a stream of the clip in the group at once. A null clip plays nothing.
        /// </summary>
        public static void PlaySound(AudioClip clip, int group = StreamGroup.FX, float volume = 1, bool loop = false)
        {
            Play(clip).Group(group).Volume(volume).Loop(loop).Start();
        }
    }
}
