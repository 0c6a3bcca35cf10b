using System.Collections;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Work put off to the next frame, so many requests in one frame cost one call.
    /// </summary>
    public static class NextFrameCall
    {
        /// <summary>
        /// The frame of the last save request; -1 before the first.
        /// </summary>
        static int save_requested_frame = -1;

        /// <summary>
        /// Saves PlayerPrefs once on the next frame, however often it is called in this frame.
        /// </summary>
        public static void SavePrefs()
        {
            if (save_requested_frame == Time.frameCount)
            {
                return;
            }
            save_requested_frame = Time.frameCount;
            CoroutineHandler.Start(SaveOnNextFrame());
        }

        static IEnumerator SaveOnNextFrame()
        {
            yield return null;
            PlayerPrefs.Save();
        }
    }
}
