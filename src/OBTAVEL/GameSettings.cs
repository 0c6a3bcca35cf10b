using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Level progress kept in PlayerPrefs between sessions.
    /// </summary>
    public static class GameSettings
    {
        const string last_completed_level_key = "LastCompletedLevel";
        const string not_completed_level_key = "NotCompletedLevel";

        /// <summary>
        /// 0 until a level has been completed.
        /// </summary>
        public static int GetLastCompletedLevel()
        {
            return PlayerPrefs.GetInt(last_completed_level_key, 0);
        }

        public static void SetLastCompletedLevel(int level)
        {
            PlayerPrefs.SetInt(last_completed_level_key, level);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Records the level the last run failed; the completed-level record is left as it is.
        /// </summary>
        public static void SetNotCompletedLevel(int level)
        {
            PlayerPrefs.SetInt(not_completed_level_key, level);
            PlayerPrefs.Save();
        }
    }
}
