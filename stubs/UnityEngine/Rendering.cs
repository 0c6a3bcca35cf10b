// Stand-in for the Unity engine (UnityEngine): renderers, sprites, textures, Animator, ParticleSystem (state only, nothing drawn).
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public enum FilterMode
    {
        Bilinear = 1,
        Trilinear = 2
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Texture : Object
    {
        internal int texture_width;
        internal int texture_height;

        public int width => texture_width;
        public int height => texture_height;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// <summary>Keeps PNG bytes and reads the size from the PNG header.</summary>
    public class Texture2D : Texture
    {
        internal byte[] png;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            texture_width = width;
            texture_height = height;
        }

        /// <summary>False (and nothing kept) when the bytes are not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data is null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G'
                || data[12] != (byte)'I' || data[13] != (byte)'H' || data[14] != (byte)'D' || data[15] != (byte)'R')
            {
                return false;
            }
            texture_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            texture_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            png = (byte[])data.Clone();
            return true;
        }

        /// <summary>The PNG bytes last loaded (empty when none).</summary>
        public byte[] EncodeToPNG()
        {
            return png is null ? Array.Empty<byte>() : (byte[])png.Clone();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    /// <summary>Keeps speed and the last trigger.</summary>
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        /// <summary>Host helper: the last trigger set.</summary>
        public string last_trigger;

        public void SetTrigger(string name)
        {
            last_trigger = name;
        }
    }

    /// <summary>Keeps whether it plays.</summary>
    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
