using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBTAVEL.ADS.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// Switches scenes and shows the registered scene offers on the way: an offer may show its
    /// own scene first, and leaving that scene goes on to the scene the player asked for.
    /// </summary>
    public class SceneLoaderBase : MonoBehaviour
    {
        /// <summary>
        /// Seconds a simulated transition takes when it is given a negative duration.
        /// </summary>
        const float DEFAULT_TRANSITION = 0.5f;

        /// <summary>
        /// Raised just before a scene is loaded or a transition is simulated.
        /// </summary>
        public static event Action OnScreenObscured;

        /// <summary>
        /// In registration order; asked by descending priority, equal priorities in this order.
        /// </summary>
        static readonly List<SceneOfferBase> offers = new List<SceneOfferBase>();

        /// <summary>
        /// The offer whose scene the loader went to instead of suspended_scene, and that scene.
        /// </summary>
        static SceneOfferBase redirected_offer;
        static string redirected_scene;
        static string suspended_scene;

        /// <summary>Before the first scene: runs [AwakeStatic] methods and registers [InitializeSceneOffer] offers, once each.</summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void InitializeFramework()
        {
            ServiceFade.Listen();
            var types = typeof(SceneLoaderBase).Assembly.GetTypes()
                .OrderBy(t => t.FullName, StringComparer.Ordinal).ToArray();
            const BindingFlags STATIC_METHODS = BindingFlags.Static | BindingFlags.Public
                | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var type in types)
            {
                foreach (var method in type.GetMethods(STATIC_METHODS))
                {
                    if (method.IsDefined(typeof(AwakeStatic), false) && !AwakeStatic.IsDone(type))
                    {
                        method.Invoke(null, null);
                    }
                }
            }
            foreach (var type in types)
            {
                if (type.IsDefined(typeof(InitializeSceneOffer), false)
                    && !offers.Any(o => o.GetType() == type))
                {
                    AddOffer((SceneOfferBase)Activator.CreateInstance(type));
                }
            }
        }

        /// <summary>Goes to scene_name, or first to the scene of the first offer that is shown.</summary>
        public static void SwitchToScene(string scene_name)
        {
            if (string.IsNullOrEmpty(scene_name))
            {
                Debug.LogError("SceneLoader: no scene to switch to");
                return;
            }

            string current_scene = SceneManager.GetActiveScene().name;
            var closing_offer = redirected_offer;
            bool is_leaving_offer = closing_offer != null && current_scene == redirected_scene;
            redirected_offer = null;
            redirected_scene = null;
            suspended_scene = null;

            if (is_leaving_offer)
            {
                closing_offer.OnClose();
                Load(scene_name);
                return;
            }

            foreach (var offer in offers.OrderByDescending(o => o.priority).ToArray())
            {
                offer.SetTargetScene(scene_name);
                if (offer.IsValid() && !offer.IsEmpty() && offer.CanBeShown(current_scene))
                {
                    offer.OnShow(current_scene);
                    string offer_scene = offer.OfferScene();
                    if (!string.IsNullOrEmpty(offer_scene))
                    {
                        redirected_offer = offer;
                        redirected_scene = offer_scene;
                        suspended_scene = scene_name;
                        Load(offer_scene);
                        return;
                    }
                    break;
                }
            }
            Load(scene_name);
        }

        /// <summary>The scene an offer scene put off; null when none is showing.</summary>
        public static string GetSuspendedSceneName()
        {
            return suspended_scene;
        }

        /// <summary>Obscures the screen, runs on_obscured, then on_revealed after duration real seconds (negative: DEFAULT_TRANSITION).</summary>
        public static void SimulateTransition(Action on_obscured, Action on_revealed, float duration)
        {
            RaiseScreenObscured();
            if (on_obscured != null)
            {
                on_obscured();
            }
            CoroutineHandler.Start(RevealAfter(on_revealed, duration < 0 ? DEFAULT_TRANSITION : duration));
        }

        /// <summary>
        /// The registered offer of type T, or null.
        /// </summary>
        public static T FindOffer<T>() where T : SceneOfferBase
        {
            return offers.OfType<T>().FirstOrDefault();
        }

        public static void AddOffer(SceneOfferBase offer)
        {
            if (offer != null && !offers.Contains(offer))
            {
                offers.Add(offer);
            }
        }

        static void Load(string scene_name)
        {
            RaiseScreenObscured();
            SceneManager.LoadScene(scene_name);
        }

        static void RaiseScreenObscured()
        {
            if (OnScreenObscured != null)
            {
                OnScreenObscured();
            }
        }

        static IEnumerator RevealAfter(Action on_revealed, float duration)
        {
            float reveal_time = Time.realtimeSinceStartup + duration;
            while (Time.realtimeSinceStartup < reveal_time)
            {
                yield return null;
            }
            if (on_revealed != null)
            {
                on_revealed();
            }
        }
    }
}
