using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Application identity and store links.
    /// </summary>
    public static class ConstSettings
    {
        /// <summary>
        /// The alias of this app: its bundle identifier.
        /// </summary>
        public static string GetApplicationAlias()
        {
            return Application.identifier;
        }

        /// <summary>
        /// The store page of the app with this alias.
        /// </summary>
        public static string GetApplicationMarketURL(string alias)
        {
            return "market://details?id=" + alias;
        }
    }
}
