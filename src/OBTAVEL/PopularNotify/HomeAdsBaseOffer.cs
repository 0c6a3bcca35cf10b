/*
 * Provides the base for home-screen ad offers, deciding inside the scene offer system whether an
 * ad box may appear and what happens when it closes. The static constructor runs once per session.
 * It clears isSkipInterOnSession if the ads provider settings contain an interstitial id
 * parameter, and it sets nextShowByOpenNotify if the app was launched from an ads push
 * notification. Each offer built while that flag is set starts out forced. When an offer closes in
 * a game that isn't a children game, it tries to show an interstitial and reports busy if one
 * starts.
 */
using OBTAVEL.ADS;
using OBTAVEL.SceneManagement;

namespace OBTAVEL.PopularNotify {

    public abstract class HomeAdsBaseOffer : SceneOfferBase {

        /// <summary>
        /// Compared with the launch intent in the static constructor; a launch carrying this action
        /// forces the next offers.
        /// </summary>
        public const string ACTION_OPEN_NOTIFY = "NotificationPushAds";

        public static bool nextShowByOpenNotify = false;
        public static bool isSkipInterOnSession = true;

        bool field_force_show;

        public bool is_force_show {
            get {
                return field_force_show;
            }
            set {
                field_force_show = value;
                if (value) {
                    // float.MinValue puts the stored last show time before any real time the offer
                    // system can compare it with.
                    last_show_time = float.MinValue;
                }
            }
        }

        public override int priority {
            get {
                return -100;
            }
        }

        static HomeAdsBaseOffer() {
            var promo_settings = OBTAVELSettings.settings.ads_provider_settings;
            // Only the presence of the parameter matters; its value is never read.
            for (var i = 0; i < promo_settings.Length; i++) {
                if (promo_settings[i].param == "HOMEADS_INTERSTITIAL_ID") {
                    isSkipInterOnSession = false;
                    break;
                }
            }
            // calling a promotion from a push notification
            nextShowByOpenNotify = NativeNotifications.GetLaunchIntent() == ACTION_OPEN_NOTIFY;
            if (nextShowByOpenNotify) AnalyticsManager.LogEvent(AnalyticsEvents.recieve_push, "Open game by Push ads");
        }

        public HomeAdsBaseOffer(bool is_force_show = false) {
            // A notification launch forces every offer built this session until
            // HomeChildrenBox.Show resets nextShowByOpenNotify.
            this.is_force_show = is_force_show || nextShowByOpenNotify;
        }

        public override OfferReply OnClose() {

            base.OnClose();
            // Cleared before the interstitial attempt, so the next CanBeShown check goes through
            // the normal base rules again.
            is_force_show = false;

            // Children games never get the closing interstitial; otherwise IsBusy is returned
            // whenever ShowInterstitial reports true.
            if (!HomeChildrenAdsData.isChildrenGame && ManagerGoogle.ShowInterstitial(true, true)) {
                return OfferReply.IsBusy;
            }

            return OfferReply.Ok;
        }

        public override bool CanBeShown(string current_scene) {

            // AdMob must be enabled, the offer must be forced or allowed by the base rules, and
            // both legacy hooks must agree.
            if (
                ManagerGoogle.IsAdmobEnabled() &&
                (is_force_show || base.CanBeShown(current_scene)) &&
                IsCanBeShown(current_scene) &&
                ExtraConditions(current_scene, target_scene)
                ) {
                // Even with every check passed, a session that still skips interstitials shows
                // nothing unless this is a children game.
                return isSkipInterOnSession == false || HomeChildrenAdsData.isChildrenGame;
            }
            return false;
        }

        public override float Interval(string current_scene) {
            return Interval();
        }

        public override bool IsEmpty() {
            // On iPhone the offer always counts as empty, whatever its scene.
            return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ||
                IsInvalidOfferScene(OfferScene());
        }

        public override bool IsValid() {
            // A forced offer is valid whatever its scene list holds.
            return is_force_show || !IsInvalidScenesList(ScenesList());
        }

        /// <summary>
        /// Deprecated. Use Interval(string) instead! Will be deleted in the future!
        /// </summary>
        [System.Obsolete("Deprecated. Use Interval(string) instead! Will be deleted in the future!")]
        public virtual float Interval() {
            return base.Interval(null);
        }

        /// <summary>
        /// Deprecated. Use override CanBeShown() instead! Will be deleted in the future!
        /// </summary>
        [System.Obsolete("Deprecated. Use override CanBeShown() instead! Will be deleted in the future!")]
        public virtual bool IsCanBeShown(string current_scene) {
            return true;
        }

        /// <summary>
        /// Will be deleted in the future! Use instead CanBeShown(string)!
        /// </summary>
        [System.Obsolete("Better use IsCanBeShown() instead! Will be deleted in the future!")]
        protected virtual bool ExtraConditions(string current_scene, string target_scene) {
            return true;
        }
    }
}
