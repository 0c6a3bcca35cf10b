using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// Reads and writes objects kept as resources. Binary is the BinaryFormatter form, stored as
    /// "name.bytes" in the Resources folder under Application.dataPath.
    /// </summary>
    public static class Serializer
    {
        public enum SerializeType
        {
            Binary
        }

        /// <summary>
        /// Returns default(T) when the resource is missing.
        /// </summary>
        public static T DeserializeFromResourses<T>(string resourceName, SerializeType type)
        {
            TextAsset asset = Resources.Load<TextAsset>(resourceName);
            if (asset == null)
            {
                Debug.LogError("Serializer: resource not found: " + resourceName);
                return default(T);
            }
            using (MemoryStream stream = new MemoryStream(asset.bytes))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }

        public static void SerializeToResources<T>(T obj, string resourceName, SerializeType type)
        {
            string folder = Path.Combine(Application.dataPath, "Resources");
            Directory.CreateDirectory(folder);
            using (FileStream stream = File.Create(Path.Combine(folder, resourceName + ".bytes")))
            {
                new BinaryFormatter().Serialize(stream, obj);
            }
        }
    }
}
