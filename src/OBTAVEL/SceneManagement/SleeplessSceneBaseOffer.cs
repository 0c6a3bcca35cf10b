using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    /// <summary>Keeps the screen awake on the scenes ScenesList names; never redirects.</summary>
    public class SleeplessSceneBaseOffer : SceneOfferBase
    {
        public override int priority
        {
            get
            {
                return int.MaxValue;
            }
        }

        /// <summary>
        /// Not empty, so the loader goes on to ask CanBeShown, where the work is done.
        /// </summary>
        public override bool IsEmpty()
        {
            return false;
        }

        /// <summary>
        /// Sets the screen's sleep for the target scene; always false, so the switch goes on.
        /// </summary>
        public override bool CanBeShown(string current_scene)
        {
            var scenes = ScenesList();
            bool is_sleepless = scenes != null && target_scene != null && scenes.Contains(target_scene);
            Screen.sleepTimeout = is_sleepless ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
            return false;
        }
    }
}
