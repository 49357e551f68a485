// Stands in for UnityEngine's Texture and Texture2D: a plain pixel array, no GPU.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        internal int m_width, m_height;

        public int width => m_width;
        public int height => m_height;
    }

    public class Texture2D : Texture
    {
        private Color[] m_pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_width = width;
            m_height = height;
            m_pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => m_pixels[Mathf.Clamp(y, 0, m_height - 1) * m_width + Mathf.Clamp(x, 0, m_width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_width && y < m_height)
            {
                m_pixels[y * m_width + x] = color;
            }
        }

        public Color[] GetPixels() => (Color[])m_pixels.Clone();

        public void SetPixels(Color[] colors) => Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length));

        /// <summary>Nothing to upload: the pixels are already in place.</summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        /// <summary>Copies the screen area just rendered: every pixel has the colour of the last rendered camera.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Color color = Camera.RenderedColor();
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, color);
                }
            }
        }

        /// <summary>A texture for downloaded image bytes: the size is read from a PNG header, the pixels stay blank.</summary>
        internal static Texture2D FromImage(byte[] data, string name)
        {
            bool png = data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            return new Texture2D(png ? BigEndian(data, 16) : 2, png ? BigEndian(data, 20) : 2) { name = name };
        }

        private static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }
}
