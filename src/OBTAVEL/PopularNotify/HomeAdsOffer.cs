/*
 * Scene offer, marked InitializeSceneOffer, whose OfferScene is HomeADSBox. ScenesList returns a
 * set holding only Scenes.game, and Interval returns 600 whatever scene is passed.
 * ForceShowNextScene forces this offer on the next scene.
 */
using OBTAVEL.SceneManagement;
using System.Collections.Generic;
using UnityEngine;


namespace OBTAVEL.PopularNotify
{
    [InitializeSceneOffer]
    public class HomeAdsOffer : HomeAdsBaseOffer
    {
        private readonly HashSet<string> home_ads_after_end = new HashSet<string>()
        {
            Scenes.game
        };

        public HomeAdsOffer() : base(false)
        {
            last_show_time = -MIN_VALUE;
        }

        public HomeAdsOffer(bool is_force_show):base(is_force_show)
        {
        }

        public override HashSet<string> ScenesList()
        {
            return home_ads_after_end;
        }

        public override string OfferScene()
        {
            return Scenes.HomeADSBox;
        }

        public override float Interval(string current_scene)
        {
            return 60 * 10;
        }

        /// <summary>
        /// Sets is_force_show on the offer SceneLoaderBase already has, and adds a new forced one
        /// only when FindOffer returns none, so repeated calls add no second instance.
        /// </summary>
        public static void ForceShowNextScene()
        {
            var o = SceneLoaderBase.FindOffer<HomeAdsOffer>();
            if (o == null)
            {
                SceneLoaderBase.AddOffer(new HomeAdsOffer(true));
            }
            else
            {
                o.is_force_show = true;
            }
        }
    }
}
