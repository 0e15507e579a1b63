// Stand-in for Unity's asset types (TextAsset, Texture, Texture2D, Sprite, AudioClip), written
// for this project's build. Text assets hold their text and bytes; art is a blank placeholder
// with a size, since nothing is drawn here.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_bytes = bytes;
        }

        public string text
        {
            get
            {
                int start = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, start, m_bytes.Length - start);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private byte[] m_encoded;
        private Color[] m_pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false)
        {
        }

        /// <summary>
        /// The format and mipmap arguments are ignored in this stub; Unity uses them for the
        /// texture's storage and mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[Math.Max(0, width * height)];
        }

        /// <summary>Keeps the encoded bytes; a PNG's size is read from its header.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            m_encoded = data;
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                m_pixels = new Color[width * height];
            }
            return true;
        }

        /// <summary>
        /// Hands back the bytes last given to LoadImage, or an empty array, rather than encoding
        /// the pixels as Unity does, so SetPixel changes never show.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return m_encoded ?? new byte[0];
        }

        /// <summary>
        /// Empty in this stub; in Unity, Apply uploads the set pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public void SetPixel(int x, int y, Color color)
        {
            m_pixels[y * width + x] = color;
        }

        /// <summary>
        /// Empty in this stub: the pixels stay as they were, while Unity copies them from the
        /// screen.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.0f);
                Vector3 center = new Vector3((rect.width / 2.0f - pivot.x) / pixelsPerUnit, (rect.height / 2.0f - pivot.y) / pixelsPerUnit, 0.0f);
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100.0f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.pixelsPerUnit = pixelsPerUnit;
            s.name = texture != null ? texture.name : "";
            return s;
        }

        internal static Sprite Placeholder(string name)
        {
            Texture2D texture = new Texture2D(4, 4);
            texture.name = name;
            Sprite s = Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }
}
