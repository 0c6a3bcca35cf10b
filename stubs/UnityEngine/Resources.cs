// Stand-in for the Unity engine (UnityEngine): Resources loading files from Application.dataPath/Resources.
using System.IO;

namespace UnityEngine
{
    /// <summary>TextAsset from .bytes/.txt/.json, or a ScriptableObject filled from .json; null when absent.</summary>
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
                JsonUtility.FromJsonOverwrite(File.ReadAllText(root + ".json"), asset);
                asset.name = Path.GetFileName(path);
                return asset;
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
