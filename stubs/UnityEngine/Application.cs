// Stand-in for the Unity engine (UnityEngine): Application, Handheld, Debug and the platform enums.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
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
            Console.WriteLine("OpenURL: " + url);
            UnityHost.opened_urls.Add(url);
        }

        /// <summary>Ends the player: OnApplicationQuit and PlayerPrefs.Save.</summary>
        public static void Quit()
        {
            UnityHost.Quit();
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

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
