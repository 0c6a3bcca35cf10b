/*
 * Sizes and anchors this object's RectTransform around the banner reported through BannerListener,
 * padding it by a margin that scales with the banner's height.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;

namespace OBTAVEL.ADS
{
    [RequireComponent(typeof(RectTransform))]
    public class BannerPanelController : BannerListener
    {
        private RectTransform panel;
        protected float margin = 0.2f;

        void Awake()
        {
            panel = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Setting Margin stores it and then calls UpdateBannerPanel.
        /// </summary>
        public float Margin { get => margin; set { margin = value; UpdateBannerPanel(); } }

        /// <summary>
        /// Does nothing until Awake has cached the panel. Example: a 320×50 banner with margin 0.2
        /// gives delta 10, so the panel is 330×60. With anchor (0.5, 0), GetAxisOffset moves it 5
        /// down on y and 0 on x, since only pivots of exactly 0 or 1 are offset.
        /// </summary>
        protected override void BannerUpdated(Vector2 sz, Vector2 anchor)
        {
            if (panel != null)
            {
                float delta = (sz.y * margin);

                sz.x += delta;
                sz.y += delta;

                panel.sizeDelta = sz;
                panel.pivot = anchor;
                panel.anchorMax = anchor;
                panel.anchorMin = anchor;
                panel.anchoredPosition = GetPos(delta, anchor);
            }
        }

        private Vector2 GetPos(float delta_size, Vector2 pivot)
        {
            delta_size *= 0.5f;
            return new Vector2(GetAxisOffset(delta_size, pivot.x), GetAxisOffset(delta_size, pivot.y));
        }
        private float GetAxisOffset(float offset, float pivot)
        {
            float ret = 0f;
            if (pivot == 0)
            {
                ret -= offset;
            }


            if (pivot == 1)
            {
                ret += offset;
            }

            return ret;
        }
    }
}
