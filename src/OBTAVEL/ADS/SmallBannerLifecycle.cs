/*
 * Registers a small banner lifecycle with ServiceFade at static awake. The banner is hidden in
 * four named scenes, and every other scene defers to the base class's rule.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using OBTAVEL.ADS.Core;

namespace OBTAVEL.ADS
{
    public class SmallBannerLifecycle : SmallBannerAdLifecycle
    {
        private readonly HashSet<string> not_allowed_scenes;

        public SmallBannerLifecycle()
        {
            not_allowed_scenes = new HashSet<string>();
            not_allowed_scenes.Add(Scenes.MainMenu);
            not_allowed_scenes.Add(Scenes.PurchaseMeNew);
            not_allowed_scenes.Add(Scenes.RateMeScene);
            not_allowed_scenes.Add(Scenes.HomeADSBox);
        }

        /// <summary>
        /// Each call marks this type as done with AwakeStatic and then adds a new instance as a
        /// ServiceFade receiver.
        /// </summary>
        [AwakeStatic]
        public static void StaticAwake()
        {
            AwakeStatic.Done(typeof(SmallBannerLifecycle));
            ServiceFade.AddReceiver(new SmallBannerLifecycle());
        }

        /// <summary>
        /// A listed scene always returns false; any other scene gets the base class's answer.
        /// </summary>
        override protected bool IsVisibleOnScene(string scene_name)
        {
            if (not_allowed_scenes.Contains(scene_name))
            {
                return false;
            }

            return base.IsVisibleOnScene(scene_name);
        }
    }
}
