using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Small helpers: logging, textures, arrays and enums.
    /// </summary>
    public static class Utils
    {
        public static void LogException(Exception e, string context)
        {
            Debug.LogError(context + ": " + e);
        }

        /// <summary>
        /// A texture from PNG or JPG bytes, or null when they can't be read.
        /// </summary>
        public static Texture2D CreateTexture2D(byte[] data)
        {
            var texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            if (data != null && texture.LoadImage(data))
            {
                return texture;
            }
            return null;
        }

        /// <summary>
        /// The texture as PNG bytes.
        /// </summary>
        public static byte[] EncodeTexture(Texture2D texture)
        {
            return texture.EncodeToPNG();
        }

        /// <summary>
        /// Shuffles the array in random order (Fisher-Yates). With copy the array is left as it is
        /// and a shuffled copy returned.
        /// </summary>
        public static T[] Shuffle<T>(T[] array, bool copy)
        {
            var result = copy ? (T[])array.Clone() : array;
            for (int i = result.Length - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = result[i];
                result[i] = result[j];
                result[j] = swap;
            }
            return result;
        }

        /// <summary>
        /// The enum member with this name, or default_value when there is none.
        /// </summary>
        public static T ToEnum<T>(string value, T default_value) where T : struct
        {
            T result;
            if (Enum.TryParse(value, out result))
            {
                return result;
            }
            return default_value;
        }
    }
}
