using OBTAVEL.SceneManagement;

namespace OBTAVEL.ADS.Core
{
    /// <summary>Shows an interstitial over a scene switch; ScenesList names the scenes where it never shows.</summary>
    public class InterstitialAdsBaseOffer : SceneOfferBase
    {
        public override bool IsValid()
        {
            return true;
        }

        public override bool IsEmpty()
        {
            return false;
        }

        /// <summary>
        /// Ads must be enabled, neither scene listed and the interval passed.
        /// </summary>
        public override bool CanBeShown(string current_scene)
        {
            var not_allowed = ScenesList();
            bool is_listed = not_allowed != null
                && (not_allowed.Contains(current_scene) || not_allowed.Contains(target_scene));
            return ManagerGoogle.IsAdmobEnabled() && !is_listed && IsIntervalPassed(current_scene);
        }

        /// <summary>
        /// IsBusy when an interstitial is now on screen; the interval counts from that show.
        /// </summary>
        public override OfferReply OnShow(string current_scene)
        {
            if (ManagerGoogle.ShowInterstitial(false, false))
            {
                base.OnShow(current_scene);
                return OfferReply.IsBusy;
            }
            return OfferReply.Ok;
        }
    }
}
