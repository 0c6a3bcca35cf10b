using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Short vibrations on phones, switched off and on by the player (remembered, on by default).
    /// </summary>
    public static class Vibration
    {
        const string ENABLED_KEY = "OBTAVEL.VibrationEnabled";

        public static bool IsEnabled()
        {
            return PlayerPrefs.GetInt(ENABLED_KEY, 1) == 1;
        }

        public static void SetEnabled(bool enabled)
        {
            PlayerPrefs.SetInt(ENABLED_KEY, enabled ? 1 : 0);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Only Android and iPhone vibrate.
        /// </summary>
        public static bool IsAllowPlatform(RuntimePlatform platform)
        {
            return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        }

        /// <summary>
        /// Vibrates when enabled on an allowed platform. The device call has no length, so
        /// milliseconds is not used.
        /// </summary>
        public static void Vibrate(long milliseconds)
        {
            if (IsEnabled() && IsAllowPlatform(Application.platform))
            {
                Handheld.Vibrate();
            }
        }
    }
}
