// Stand-in for the Unity engine: Texture, Texture2D, ImageConversion, Sprite, TextAsset and Material (assets as plain data).
using System;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
    }

    public static class ImageConversion
    {
        // Takes the size from a PNG or JPEG header; other data keeps the texture's size.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                tex.m_Width = BigEndian(data, 16, 4); tex.m_Height = BigEndian(data, 20, 4);
            }
            else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        tex.m_Height = BigEndian(data, i + 5, 2); tex.m_Width = BigEndian(data, i + 7, 2);
                        break;
                    }
                    i += 2 + (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) ? 0 : BigEndian(data, i + 2, 2));
                }
            }
            // Any non-empty data returns true and no pixels are decoded. Unity returns false for
            // bytes it cannot read as PNG or JPG.
            return true;
        }

        static int BigEndian(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | d[at + i]; return v; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        internal Sprite() { }
        /// <summary>
        /// pivot and pixelsPerUnit are dropped here, whereas Unity keeps them on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect };
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? Encoding.UTF8.GetString(m_Bytes, 3, m_Bytes.Length - 3) : Encoding.UTF8.GetString(m_Bytes);
        public override string ToString() => text;
    }

    public class Material : Object
    {
        internal Material() { m_Name = "Default-Material"; }
        /// <summary>
        /// Only name and color are copied, whereas Unity copies every shader property.
        /// </summary>
        public Material(Material source) { m_Name = source.name; color = source.color; }
        public Color color { get; set; } = Color.white;
    }

    public class Font : Object
    {
    }
}
