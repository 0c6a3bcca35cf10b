// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in memory and saved to persistentDataPath/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Key/value store loaded lazily from a JSON file and written by Save().</summary>
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        private static Store store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                if (store is null)
                {
                    store = new Store();
                    try
                    {
                        if (File.Exists(FilePath))
                        {
                            store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) ?? new Store();
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
                    }
                }
                return store;
            }
        }

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.ints[key] = value;
        }

        /// <summary>
        /// This stub can store strings but has no GetString to read them back, unlike Unity's
        /// PlayerPrefs, which also has GetString and the float methods.
        /// </summary>
        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.strings[key] = value;
        }

        /// <summary>Writes the file under Application.persistentDataPath.</summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, options));
        }

        /// <summary>Forgets the in-memory values; the file is read again on next use.</summary>
        internal static void Reset()
        {
            store = null;
        }
    }
}
