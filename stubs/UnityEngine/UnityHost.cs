// Stand-in for the Unity engine (UnityEngine): UnityHost, the host API (not Unity's) that example/ and tests/ use to run the player.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Builds scenes, starts the player, steps frames and feeds input.</summary>
    public static class UnityHost
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<int, string> layers = new Dictionary<int, string>
        {
            { 0, "Default" },
            { 1, "TransparentFX" },
            { 2, "Ignore Raycast" },
            { 4, "Water" },
            { 5, "UI" }
        };

        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string identifier = "com.obtavel.roadracing";
        public static SystemLanguage language = SystemLanguage.English;
        public static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Holds persistent/ (persistentDataPath) and cache/ (temporaryCachePath).</summary>
        public static string data_folder = Path.Combine(AppContext.BaseDirectory, "data");

        /// <summary>Addresses given to Application.OpenURL.</summary>
        public static readonly List<string> opened_urls = new List<string>();

        /// <summary>Calls of Handheld.Vibrate.</summary>
        public static int vibrations;

        /// <summary>Exceptions thrown by scripts' messages, coroutines, invokes and clicks (each is also logged).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static Vector3 acceleration
        {
            get => Input.accel;
            set => Input.accel = value;
        }

        public static string ActiveScene => Engine.active_scene;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void SetLayer(int layer, string name)
        {
            layers[layer] = name;
        }

        /// <summary>Runs [RuntimeInitializeOnLoadMethod] methods (BeforeSceneLoad first, the rest after) and loads first_scene.</summary>
        public static void Start(string first_scene)
        {
            Engine.Start(first_scene);
        }

        /// <summary>One frame of the given length.</summary>
        public static void Step(float seconds)
        {
            Engine.Step(seconds);
        }

        /// <summary>Frames of length frame until seconds have passed.</summary>
        public static void Run(float seconds, float frame = 1f / 30f)
        {
            int count = Math.Max(1, (int)Math.Round(seconds / frame));
            for (int i = 0; i < count; i++)
            {
                Step(frame);
            }
        }

        /// <summary>Puts a finger down at the screen pixel (Began next frame).</summary>
        public static void TouchDown(Vector2 screen_px)
        {
            if (!Input.host_down)
            {
                Input.host_down = true;
                Input.pending_down = true;
            }
            Input.host_position = screen_px;
        }

        public static void TouchMove(Vector2 screen_px)
        {
            Input.host_position = screen_px;
        }

        /// <summary>Lifts the finger (Ended next frame).</summary>
        public static void TouchUp()
        {
            if (Input.host_down)
            {
                Input.host_down = false;
                Input.pending_up = true;
            }
        }

        /// <summary>Sends OnApplicationPause(paused) to every behaviour.</summary>
        public static void Pause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Sends OnApplicationQuit and saves PlayerPrefs.</summary>
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>For tests: destroys every object without messages and clears input, time, invokes, coroutines, prefs in memory and the observations.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            Time.Reset();
            PlayerPrefs.Reset();
            opened_urls.Clear();
            exceptions.Clear();
            vibrations = 0;
        }
    }
}
