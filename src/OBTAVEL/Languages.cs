using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The languages the game speaks, chosen from the system language.
    /// </summary>
    public static class Languages
    {
        public enum Language
        {
            English,
            Russian
        }

        /// <summary>
        /// Russian on a Russian system, English otherwise.
        /// </summary>
        public static Language GetLanguage()
        {
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                return Language.Russian;
            }
            return Language.English;
        }
    }
}
