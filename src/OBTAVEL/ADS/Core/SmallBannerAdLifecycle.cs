namespace OBTAVEL.ADS.Core
{
    /// <summary>
    /// A ServiceFade receiver: on each new scene it shows the small banner where it is visible
    /// and hides it everywhere else.
    /// </summary>
    public class SmallBannerAdLifecycle
    {
        /// <summary>
        /// By default the banner is visible on every scene while ads are enabled.
        /// </summary>
        protected virtual bool IsVisibleOnScene(string scene_name)
        {
            return ManagerGoogle.IsAdmobEnabled();
        }

        internal void OnSceneShown(string scene_name)
        {
            if (IsVisibleOnScene(scene_name))
            {
                ManagerGoogle.ShowBanner();
            }
            else
            {
                ManagerGoogle.HideBanner();
            }
        }
    }
}
