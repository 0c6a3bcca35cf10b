// Stand-in for the analytics and native-notification services (AnalyticsManager, AnalyticsEvents, NativeNotifications): events are logged; the launch intent is whatever the host set.
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Analytics events (spelling as the game uses them).
    /// </summary>
    public enum AnalyticsEvents
    {
        recieve_push,
        open_ads
    }

    /// <summary>
    /// Analytics: each event goes to the log.
    /// </summary>
    public static class AnalyticsManager
    {
        public static void LogEvent(AnalyticsEvents ev, string param)
        {
            Debug.Log("Analytics: " + ev + " " + param);
        }
    }

    /// <summary>
    /// The intent the app was launched with (e.g. by a push notification).
    /// </summary>
    public static class NativeNotifications
    {
        static string launch_intent;

        /// <summary>
        /// The intent set by SetLaunchIntent; null when the app was launched normally.
        /// </summary>
        public static string GetLaunchIntent()
        {
            return launch_intent;
        }

        /// <summary>
        /// Host/test hook: the intent the app is launched with (null = none).
        /// </summary>
        public static void SetLaunchIntent(string intent)
        {
            launch_intent = intent;
        }
    }
}
