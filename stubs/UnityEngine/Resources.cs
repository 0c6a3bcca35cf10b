// Stand-in for the Unity engine (UnityEngine): Resources loading files from Application.dataPath/Resources.
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>TextAsset from .bytes/.txt/.json, AudioClip from .wav, or a ScriptableObject filled from .json; null when absent.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        private static Object Load(string path, System.Type type)
        {
            string root = Path.Combine(Application.dataPath, "Resources", path);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(root + ".json"))
                {
                    return null;
                }
                ScriptableObject asset = ScriptableObject.CreateInstance(type);
                string json = File.ReadAllText(root + ".json");
                JsonUtility.FromJsonOverwrite(json, asset);
                asset.name = Path.GetFileName(path);
                // A reference to another asset is written as that asset's resource path.
                using JsonDocument document = JsonDocument.Parse(json);
                foreach (FieldInfo field in type.GetFields())
                {
                    if (typeof(Object).IsAssignableFrom(field.FieldType) && document.RootElement.TryGetProperty(field.Name, out JsonElement reference))
                    {
                        field.SetValue(asset, Load(reference.GetString(), field.FieldType));
                    }
                }
                return asset;
            }
            if (type == typeof(AudioClip))
            {
                // No sound is played here: the clip only has the name of its .wav.
                return File.Exists(root + ".wav") ? new AudioClip { name = Path.GetFileName(path) } : null;
            }
            if (!type.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            foreach (string extension in new[] { ".bytes", ".txt", ".json" })
            {
                if (File.Exists(root + extension))
                {
                    return new TextAsset { data = File.ReadAllBytes(root + extension), name = Path.GetFileName(path) };
                }
            }
            return null;
        }
    }
}
