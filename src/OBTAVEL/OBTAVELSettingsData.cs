using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Project settings read from the OBTAVELSettings resource.
    /// </summary>
    public abstract class OBTAVELSettingsData : ScriptableObject
    {
        /// <summary>
        /// Ad provider keys. HOMEADS_INTERSTITIAL_ID among them lets the gift box show.
        /// </summary>
        public AdsProviderParam[] ads_provider_settings = new AdsProviderParam[0];
        public AudioClip click_btn_sound;
        public bool portrait_orientation_only;
    }

    [Serializable]
    public class AdsProviderParam
    {
        public string param;
    }
}
