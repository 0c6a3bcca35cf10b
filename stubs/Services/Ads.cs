// Stand-in for the ad service (ManagerGoogle, AdsInterop, AdEventsListener, AdNetwork): no ads are loaded; the host or a test says when an interstitial is ready.
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using OBTAVEL.ADS;
using OBTAVEL.ADS.Core;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The ad manager: ads are on until SetAdsEnabled(false); interstitials show only when reported
    /// ready; the banner only keeps its state and raises the AdsInterop events.
    /// </summary>
    public static class ManagerGoogle
    {
        /// <summary>Banner size in pixels while it shows.</summary>
        static readonly Vector2 banner_size = new Vector2(720f, 112f);

        static bool is_ads_enabled = true;
        static bool is_banner_shown;
        static bool is_native_banner_shown;

        /// <summary>Interstitials shown so far (for tests).</summary>
        public static int interstitials_shown;

        /// <summary>Raised by SetAdsEnabled with the new state.</summary>
        public static event Action<bool> OnAdsEnabled;

        public static bool IsAdmobEnabled()
        {
            return is_ads_enabled;
        }

        /// <summary>
        /// Turns ads on or off (off after the no-ads purchase) and raises OnAdsEnabled.
        /// </summary>
        public static void SetAdsEnabled(bool enabled)
        {
            is_ads_enabled = enabled;
            OnAdsEnabled?.Invoke(enabled);
        }

        /// <summary>
        /// Shows an interstitial when ads are on and AdMob has reported a video ready; showing
        /// uses up the readiness. The two flags are accepted and ignored. True when shown.
        /// </summary>
        public static bool ShowInterstitial(bool flag_a, bool flag_b)
        {
            Dictionary<string, bool> ready = AdEventsListener.GetAdReady(AdEventsListener.EventSource.Video);
            ready.TryGetValue(AdNetwork.AdMob.ToString(), out bool is_ready);
            if (!is_ads_enabled || !is_ready)
            {
                return false;
            }
            AdEventsListener.SetAdReady(AdEventsListener.EventSource.Video, AdNetwork.AdMob, false);
            interstitials_shown++;
            Debug.Log("ManagerGoogle: interstitial shown");
            return true;
        }

        /// <summary>
        /// Marks the banner shown; raises OnShowBannerAd(true) and OnRefreshBannerAd.
        /// </summary>
        public static void ShowBanner()
        {
            is_banner_shown = true;
            AdsInterop.RaiseBannerShown(GetAdPos(), new AdSize((int)banner_size.x, (int)banner_size.y));
        }

        /// <summary>
        /// Marks the banner hidden; raises OnHideBannerAd.
        /// </summary>
        public static void HideBanner()
        {
            is_banner_shown = false;
            AdsInterop.RaiseBannerHidden();
        }

        public static bool IsBannerShown()
        {
            return is_banner_shown;
        }

        public static void ShowNativeBanner()
        {
            is_native_banner_shown = true;
        }

        public static void HideNativeBanner()
        {
            is_native_banner_shown = false;
        }

        public static bool IsNativeBannerShown()
        {
            return is_native_banner_shown;
        }

        /// <summary>
        /// (720, 112) pixels while the banner shows and ads are on, else zero.
        /// </summary>
        public static Vector2 GetBannerSizeInPX()
        {
            return is_banner_shown && is_ads_enabled ? banner_size : Vector2.zero;
        }

        /// <summary>
        /// The banner always sits at the bottom centre.
        /// </summary>
        public static AdPosition GetAdPos()
        {
            return AdPosition.BottomCenter;
        }
    }
}

namespace OBTAVEL.ADS.Core
{
    /// <summary>
    /// Banner events from the ad plugin.
    /// </summary>
    public static class AdsInterop
    {
        public static event Action OnHideBannerAd;

        public static event Action<bool> OnShowBannerAd;

        public static event Action<AdPosition, AdSize> OnRefreshBannerAd;

        internal static void RaiseBannerShown(AdPosition position, AdSize size)
        {
            OnShowBannerAd?.Invoke(true);
            OnRefreshBannerAd?.Invoke(position, size);
        }

        internal static void RaiseBannerHidden()
        {
            OnHideBannerAd?.Invoke();
        }
    }
}

namespace OBTAVEL.ADS
{
    /// <summary>
    /// Ad networks.
    /// </summary>
    public enum AdNetwork
    {
        AdMob
    }

    /// <summary>
    /// Which ads each network has ready, as the host or a test reports it (none at first).
    /// </summary>
    public static class AdEventsListener
    {
        public enum EventSource
        {
            Video
        }

        static readonly Dictionary<EventSource, Dictionary<string, bool>> ready =
            new Dictionary<EventSource, Dictionary<string, bool>>();

        /// <summary>
        /// Readiness per network name (AdNetwork.ToString()) for an ad kind, as a copy.
        /// </summary>
        public static Dictionary<string, bool> GetAdReady(EventSource source)
        {
            ready.TryGetValue(source, out Dictionary<string, bool> by_network);
            return by_network == null ? new Dictionary<string, bool>() : new Dictionary<string, bool>(by_network);
        }

        /// <summary>
        /// Host/test hook: reports whether a network has an ad of this kind ready.
        /// </summary>
        public static void SetAdReady(EventSource source, AdNetwork network, bool is_ready)
        {
            if (!ready.TryGetValue(source, out Dictionary<string, bool> by_network))
            {
                by_network = new Dictionary<string, bool>();
                ready[source] = by_network;
            }
            by_network[network.ToString()] = is_ready;
        }
    }
}
