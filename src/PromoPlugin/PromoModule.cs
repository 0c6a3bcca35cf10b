using UnityEngine;

namespace PromoPlugin
{
    /// <summary>
    /// Where the promotion files are kept.
    /// </summary>
    public static class PromoModule
    {
        /// <summary>
        /// The promo folder under persistent data. Ends with a separator, ready for a file name.
        /// </summary>
        public static string GetExternalPath()
        {
            return Application.persistentDataPath + "/Promo/";
        }
    }
}
