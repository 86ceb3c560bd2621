// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat and FilterMode (Unity engine).
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32,
        RGBA32,
        RGB24
    }

    public enum FilterMode
    {
        Point,
        Bilinear
    }

    public class Texture : Object
    {
        internal int Width;
        internal int Height;

        public int width => Width;
        public int height => Height;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            format = textureFormat;
            SetData(width, height, new Color[width * height]);
        }

        internal void SetData(int width, int height, Color[] data)
        {
            Width = width;
            Height = height;
            pixels = data;
        }

        internal static byte ToByte(float c)
        {
            return (byte)Mathf.Clamp(Mathf.Round(c * 255f), 0f, 255f);
        }

        private Color Stored(Color c)
        {
            return new Color(ToByte(c.r) / 255f, ToByte(c.g) / 255f, ToByte(c.b) / 255f, format == TextureFormat.RGB24 ? 1f : ToByte(c.a) / 255f);
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[Mathf.Clamp(y, 0, Height - 1) * Width + Mathf.Clamp(x, 0, Width - 1)];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < Width && y < Height)
            {
                pixels[y * Width + x] = Stored(color);
            }
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < pixels.Length)
            {
                throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            }
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Stored(colors[i]);
            }
        }

        public void Apply()
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        internal void Loaded(int width, int height, Color[] data)
        {
            format = TextureFormat.RGBA32;
            SetData(width, height, data);
        }
    }
}
