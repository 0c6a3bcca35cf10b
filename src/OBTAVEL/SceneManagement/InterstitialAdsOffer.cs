/*
 * Interstitial scene offer, marked InitializeSceneOffer, whose ScenesList is a fixed set of five
 * scenes: None, MainMenu, RateMeScene, PurchaseMeNew and HomeADSBox.
 */
using OBTAVEL.ADS;
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL.ADS.Core;

namespace OBTAVEL.SceneManagement
{
    [InitializeSceneOffer]
    public class InterstitialAdsOffer : InterstitialAdsBaseOffer
    {
        private readonly HashSet<string> not_allowed_interstitial = new HashSet<string>()
        {
            Scenes.None,
            Scenes.MainMenu,
            Scenes.RateMeScene,
            Scenes.PurchaseMeNew,
            Scenes.HomeADSBox
        };

        public override HashSet<string> ScenesList()
        {
            return not_allowed_interstitial;
        }
    }
}
