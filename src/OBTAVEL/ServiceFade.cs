using System.Collections.Generic;
using OBTAVEL.ADS.Core;
using UnityEngine.SceneManagement;

namespace OBTAVEL
{
    /// <summary>
    /// Tells its receivers the name of every scene that gets loaded, the first one included.
    /// </summary>
    public static class ServiceFade
    {
        static readonly List<SmallBannerAdLifecycle> receivers = new List<SmallBannerAdLifecycle>();

        /// <summary>
        /// A receiver added twice is told once.
        /// </summary>
        public static void AddReceiver(SmallBannerAdLifecycle receiver)
        {
            if (receiver != null && !receivers.Contains(receiver))
            {
                receivers.Add(receiver);
            }
        }

        /// <summary>
        /// Subscribes to scene loads; safe to call again, it never subscribes twice.
        /// </summary>
        internal static void Listen()
        {
            SceneManager.sceneLoaded -= HandleSceneLoaded;
            SceneManager.sceneLoaded += HandleSceneLoaded;
        }

        static void HandleSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            foreach (var receiver in receivers.ToArray())
            {
                receiver.OnSceneShown(scene.name);
            }
        }
    }
}
