// Stand-in for the Unity engine (UnityEngine): Time and Screen.
namespace UnityEngine
{
    /// <summary>Simulated frame time, advanced by UnityHost.Step.</summary>
    public static class Time
    {
        internal static float time_value;
        internal static float delta_time;
        internal static float unscaled_time;
        internal static float unscaled_delta_time;
        /// <summary>
        /// This value grows only by simulated frame lengths, not by wall-clock time as Unity's
        /// realtimeSinceStartup does.
        /// </summary>
        internal static float realtime;
        internal static int frame_count;
        internal static float time_scale = 1f;

        public static float time => time_value;
        public static float deltaTime => delta_time;
        public static float unscaledDeltaTime => unscaled_delta_time;
        /// <summary>Sum of the unscaled frame lengths since UnityHost.Start.</summary>
        public static float realtimeSinceStartup => realtime;
        public static int frameCount => frame_count;

        public static float timeScale
        {
            get => time_scale;
            set => time_scale = value < 0f ? 0f : value;
        }

        internal static void Advance(float seconds)
        {
            unscaled_delta_time = seconds;
            // No cap is applied, so a long step gives a deltaTime of any size; Unity limits
            // deltaTime to Time.maximumDeltaTime.
            delta_time = seconds * time_scale;
            time_value += delta_time;
            unscaled_time += seconds;
            realtime += seconds;
            frame_count++;
        }

        internal static void Reset()
        {
            time_value = 0f;
            delta_time = 0f;
            unscaled_time = 0f;
            unscaled_delta_time = 0f;
            realtime = 0f;
            frame_count = 0;
            time_scale = 1f;
        }
    }

    /// <summary>Screen size in pixels (portrait phone by default).</summary>
    public static class Screen
    {
        internal static int screen_width = 720;
        internal static int screen_height = 1280;

        public static int width => screen_width;
        public static int height => screen_height;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>Values for Screen.sleepTimeout.</summary>
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
