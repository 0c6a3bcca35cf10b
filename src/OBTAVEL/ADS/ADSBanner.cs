/*
 * Keeps scene objects in step with the ad banner. BannerListener fetches the banner's pixel size
 * and turns its AdPosition into a screen anchor. It does this on enable and on each ads-enabled,
 * banner hide, show or refresh event, and passes both values to BannerUpdated.
 * BannerPannelCollider overrides BannerUpdated to size and place a BoxCollider2D over the banner's
 * screen area in world space.
 */
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL;
using OBTAVEL.ADS.Core;
using GoogleMobileAds.Api;


namespace OBTAVEL.ADS
{
    public abstract class BannerListener : MonoBehaviour
    {
        /// <summary>
        /// ContextMenu lets this refresh be run by hand from the component's menu in the Unity
        /// editor.
        /// </summary>
        [ContextMenu("UpdateBanner")]
        protected void UpdateBannerPanel()
        {
            BannerUpdated(ManagerGoogle.GetBannerSizeInPX(), GetAnchor(ManagerGoogle.GetAdPos()));
        }

        /// <summary>
        /// sz is the banner size in pixels, and anchor is a 0 to 1 screen fraction where (0,0) is
        /// the bottom-left corner.
        /// </summary>
        protected virtual void BannerUpdated(Vector2 sz, Vector2 anchor)
        {
        }

        /// <summary>
        /// Updates once at the start so the state is correct before any event arrives. A subclass
        /// that overrides OnEnable or OnDisable must call base to keep its subscriptions paired.
        /// </summary>
        protected virtual void OnEnable()
        {
            UpdateBannerPanel();
            ManagerGoogle.OnAdsEnabled += HandleAdsEnabled;
            AdsInterop.OnHideBannerAd += UpdateBannerPanel;
            AdsInterop.OnShowBannerAd += HandleBannerShown;
            AdsInterop.OnRefreshBannerAd += HandleBannerRefreshed;
        }

        protected virtual void OnDisable()
        {
            ManagerGoogle.OnAdsEnabled -= HandleAdsEnabled;
            AdsInterop.OnHideBannerAd -= UpdateBannerPanel;
            AdsInterop.OnShowBannerAd -= HandleBannerShown;
            AdsInterop.OnRefreshBannerAd -= HandleBannerRefreshed;
        }

        /// <summary>
        /// The three handlers ignore their arguments and fetch fresh values from ManagerGoogle.
        /// </summary>
        private void HandleAdsEnabled(bool param)
        {
            UpdateBannerPanel();
        }

        private void HandleBannerShown(bool param)
        {
            UpdateBannerPanel();
        }

        private void HandleBannerRefreshed(AdPosition pos, AdSize sz)
        {
            UpdateBannerPanel();
        }

        /// <summary>
        /// Maps an AdPosition to a screen fraction: TopRight gives (1,1) and MiddleLeft gives
        /// (0,0.5). Any position not listed falls back to (0,0).
        /// </summary>
        private Vector2 GetAnchor(AdPosition ad_position)
        {
            Vector2 anchor = Vector2.zero;
            switch (ad_position)
            {
                case AdPosition.BottomCenter:
                    anchor.y = 0.0f;
                    anchor.x = 0.5f;
                    break;
                case AdPosition.TopCenter:
                    anchor.y = 1.0f;
                    anchor.x = 0.5f;
                    break;
                case AdPosition.BottomLeft:
                    anchor.y = 0.0f;
                    anchor.x = 0.0f;
                    break;
                case AdPosition.BottomRight:
                    anchor.y = 0.0f;
                    anchor.x = 1.0f;
                    break;
                case AdPosition.TopLeft:
                    anchor.y = 1.0f;
                    anchor.x = 0.0f;
                    break;
                case AdPosition.TopRight:
                    anchor.y = 1.0f;
                    anchor.x = 1.0f;
                    break;
                case AdPosition.Center:
                    anchor.y = 0.5f;
                    anchor.x = 0.5f;
                    break;
                case AdPosition.MiddleLeft:
                    anchor.y = 0.5f;
                    anchor.x = 0.0f;
                    break;
                case AdPosition.MiddleRight:
                    anchor.y = 0.5f;
                    anchor.x = 1.0f;
                    break;
            }
            return anchor;
        }
    }

    [AddComponentMenu("Physics 2D/Banner Collider 2D", 100)]
    [RequireComponent(typeof(BoxCollider2D))]
    public class BannerPannelCollider : BannerListener
    {

        private BoxCollider2D collider2d;
        private Camera mainCamera;
        public float margin = 0.2f;

        /// <summary>
        /// Falls back to any Camera when none is tagged as the main camera. With no camera at all,
        /// BannerUpdated uses zero for both size and origin.
        /// </summary>
        void Awake()
        {
            collider2d = GetComponent<BoxCollider2D>();
            mainCamera = Camera.main;
            if (!mainCamera)
                mainCamera = FindObjectOfType<Camera>();
        }

        protected override void BannerUpdated(Vector2 sz, Vector2 anchor)
        {
            if (collider2d != null)
            {
                Vector2 bounds_size = Vector2.zero;
                Vector2 origin = Vector2.zero;
                if (mainCamera)
                {
                    // Converting the pixel size and pixel zero to world points and subtracting
                    // them gives the banner size in world units, whatever the camera's position.
                    var point = (Vector2)mainCamera.ScreenToWorldPoint(sz);
                    var zero = (Vector2)mainCamera.ScreenToWorldPoint(Vector2.zero);
                    bounds_size = point - zero;
                    // The origin is the screen point of the anchor. For example, anchor (0.5,0) on
                    // a 1080x1920 screen gives (540,0), the bottom centre.
                    origin = new Vector2(Screen.width * anchor.x, Screen.height * anchor.y);
                    origin = mainCamera.ScreenToWorldPoint(origin);
                }

                var offset_extent = bounds_size*0.5F;
                // Both axes grow by margin times the height, so a 6x1 world banner with a margin
                // of 0.2 becomes 6.2x1.2.
                bounds_size.x += bounds_size.y * margin;
                bounds_size.y += bounds_size.y * margin;
                collider2d.size = bounds_size;

                // Maps anchor 0 to +1, 0.5 to 0 and 1 to -1, so an offset of half the unpadded
                // size moves the box inwards from the anchor. At bottom centre this gives an
                // offset of (0, half height), which centres the box over the banner.
                anchor *= -2.0f;
                offset_extent.x *= anchor.x + 1.0f;
                offset_extent.y *= anchor.y + 1.0f;
                collider2d.offset = offset_extent;

                // The object moves to the anchor point, and the collider's offset places the box
                // relative to it.
                transform.position = origin;
            }
        }
    }
}
