// Stand-in for the Unity engine (UnityEngine): Application, Handheld, Debug and the platform enums.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad = 0,
        BeforeSceneLoad = 1
    }

    /// <summary>Player information; values come from UnityHost.</summary>
    public static class Application
    {
        public static RuntimePlatform platform => UnityHost.platform;
        /// <summary>
        /// Always false in this stub; Unity gives true when the player runs inside the Editor.
        /// </summary>
        public static bool isEditor => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static NetworkReachability internetReachability => UnityHost.reachability;
        public static string identifier => UnityHost.identifier;
        public static SystemLanguage systemLanguage => UnityHost.language;

        /// <summary>UnityHost.data_folder/persistent (created on first use).</summary>
        public static string persistentDataPath => Folder("persistent");

        /// <summary>UnityHost.data_folder/cache (created on first use).</summary>
        public static string temporaryCachePath => Folder("cache");

        /// <summary>Folder holding Resources/.</summary>
        public static string dataPath => AppContext.BaseDirectory;

        /// <summary>Prints the address and records it in UnityHost.opened_urls.</summary>
        public static void OpenURL(string url)
        {
            // Only printed and recorded; Unity hands the address to the system to open.
            Console.WriteLine("OpenURL: " + url);
            UnityHost.opened_urls.Add(url);
        }

        private static string Folder(string sub)
        {
            string path = Path.Combine(UnityHost.data_folder, sub);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static class Handheld
    {
        /// <summary>Prints "Vibrate" and counts UnityHost.vibrations.</summary>
        public static void Vibrate()
        {
            // Nothing vibrates, unlike Unity on a handheld device.
            Console.WriteLine("Vibrate");
            UnityHost.vibrations++;
        }
    }

    /// <summary>Logging to stderr.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        /// <summary>
        /// Empty here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
