using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    /// <summary>Something the loader may show when switching scenes, in place of the target.</summary>
    public abstract class SceneOfferBase
    {
        /// <summary>
        /// A last_show_time of -MIN_VALUE makes the first interval check pass at once.
        /// </summary>
        protected const float MIN_VALUE = float.MaxValue;

        /// <summary>
        /// Time.realtimeSinceStartup of the last show.
        /// </summary>
        protected float last_show_time;

        /// <summary>
        /// The scene the loader is switching to while it asks this offer.
        /// </summary>
        protected string target_scene;

        /// <summary>
        /// Offers with a higher priority are asked first.
        /// </summary>
        public virtual int priority
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// The scenes after which the offer applies.
        /// </summary>
        public virtual HashSet<string> ScenesList()
        {
            return new HashSet<string>();
        }

        /// <summary>
        /// The scene shown in place of the target; null for none.
        /// </summary>
        public virtual string OfferScene()
        {
            return null;
        }

        /// <summary>
        /// Seconds of real time that must pass between two shows.
        /// </summary>
        public virtual float Interval(string current_scene)
        {
            return 0;
        }

        /// <summary>
        /// The scene being left is listed and the interval has passed since the last show.
        /// </summary>
        public virtual bool CanBeShown(string current_scene)
        {
            var scenes = ScenesList();
            return scenes != null && current_scene != null && scenes.Contains(current_scene)
                && IsIntervalPassed(current_scene);
        }

        /// <summary>
        /// The offer names at least one scene.
        /// </summary>
        public virtual bool IsValid()
        {
            return !IsInvalidScenesList(ScenesList());
        }

        /// <summary>
        /// The offer has no scene to show.
        /// </summary>
        public virtual bool IsEmpty()
        {
            return IsInvalidOfferScene(OfferScene());
        }

        /// <summary>
        /// Stamps the show time.
        /// </summary>
        public virtual OfferReply OnShow(string current_scene)
        {
            last_show_time = Time.realtimeSinceStartup;
            return OfferReply.Ok;
        }

        /// <summary>
        /// Called when the player leaves the offer scene.
        /// </summary>
        public virtual OfferReply OnClose()
        {
            return OfferReply.Ok;
        }

        protected static bool IsInvalidOfferScene(string scene)
        {
            return string.IsNullOrEmpty(scene);
        }

        protected static bool IsInvalidScenesList(HashSet<string> scenes)
        {
            return scenes == null || scenes.Count == 0;
        }

        /// <summary>
        /// Interval(current_scene) seconds of real time have passed since last_show_time. Worked
        /// out in double, as last_show_time may be as far off as float.MinValue.
        /// </summary>
        protected bool IsIntervalPassed(string current_scene)
        {
            return (double)Time.realtimeSinceStartup - last_show_time >= Interval(current_scene);
        }

        internal void SetTargetScene(string scene_name)
        {
            target_scene = scene_name;
        }
    }
}
