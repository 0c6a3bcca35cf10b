/*
 * Loads the project settings from Resources on first read and hands back the same object
 * afterwards.
 */
using OBTAVEL.Linker;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The project settings, loaded once from Resources/OBTAVELSettings.
    /// </summary>
    public static class OBTAVELSettings
    {
        static OBTAVELSettingsData loaded;

        public static OBTAVELSettingsData settings
        {
            get
            {
                if (loaded == null)
                {
                    // A missing resource leaves loaded null, so each later read tries the load
                    // again.
                    loaded = Resources.Load<ProjectSettingsContainer>("OBTAVELSettings");
                }
                return loaded;
            }
        }
    }
}
