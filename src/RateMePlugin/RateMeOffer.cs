/*
 * Rate-me offer that lists only the game scene and offers the rate-me scene. Interval returns 120
 * for any scene. It can show only when target_scene is the main menu, at most twice per instance,
 * and when the base class checks also pass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace RateMePlugin
{
    using OBTAVEL;
    using OBTAVEL.SceneManagement;

    [InitializeSceneOffer]
    public class RateMeOffer : RataMeBaseOffer
    {
        private int rate_us_counter = 0;
        private readonly HashSet<string> rate_me_after_end;

        public RateMeOffer()
        {
            rate_me_after_end = new HashSet<string>() { Scenes.game };
        }

        public override HashSet<string> ScenesList()
        {
            return rate_me_after_end;
        }

        public override string OfferScene()
        {
            return Scenes.RateMeScene;
        }

        public override float Interval(string current_scene)
        {
            return 120.0f;
        }

        public override bool CanBeShown(string current_scene)
        {
            // OnShow increments the counter, so after two shows CanBeShown returns false for this
            // instance.
            return target_scene == Scenes.MainMenu
                && rate_us_counter < 2
                && base.CanBeShown(current_scene);
        }

        public override OfferReply OnShow(string current_scene)
        {
            rate_us_counter++;
            return base.OnShow(current_scene);
        }

        public override OfferReply OnClose()
        { 
            return base.OnClose();
        }
    }
}
