// Stand-in for Unity's textures (Texture, Texture2D, RenderTexture, Sprite) as CPU pixel buffers, plus Cursor and QualitySettings.
using System;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class Texture : Object
    {
        // Placeholders (missing art) are blank, transparent squares of this size.
        private const int PlaceholderSize = 64;
        internal Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture() : this(PlaceholderSize, PlaceholderSize) { }

        internal Texture(int w, int h)
        {
            width = Math.Max(w, 0);
            height = Math.Max(h, 0);
            pixels = new Color[width * height];
        }

        internal Color Sample(float u, float v)
        {
            if (pixels.Length == 0) return new Color(0, 0, 0, 0);
            float x = Mathf.Clamp(u * width - 0.5f, 0, width - 1), y = Mathf.Clamp(v * height - 0.5f, 0, height - 1);
            int x0 = (int)x, y0 = (int)y, x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
            float fx = x - x0, fy = y - y0;
            Color a = Color.Lerp(pixels[y0 * width + x0], pixels[y0 * width + x1], fx);
            Color b = Color.Lerp(pixels[y1 * width + x0], pixels[y1 * width + x1], fx);
            return Color.Lerp(a, b, fy);
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height) { }

        public void SetPixel(int x, int y, Color color)
        {
            // Coordinates outside the texture are ignored here, while Unity clamps or repeats them
            // according to the texture's wrap mode.
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be width * height");
            Array.Copy(colors, pixels, pixels.Length);
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// Sampling here always clamps at the edges, while Unity wraps according to wrapMode, which
        /// repeats by default.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => Sample(u, v);
        /// <summary>
        /// Nothing to upload here, because pixels is the texture itself, while Unity's Apply copies
        /// changes to the GPU.
        /// </summary>
        public void Apply() { }

        // Reads from RenderTexture.active (rows from the bottom, as Unity does).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture src = RenderTexture.active;
            // Throws without an active RenderTexture, while Unity then reads from the screen.
            if (src == null) throw new InvalidOperationException("ReadPixels needs an active RenderTexture");
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    if (sx >= 0 && sy >= 0 && sx < src.width && sy < src.height) SetPixel(destX + x, destY + y, src.pixels[sy * src.width + sx]);
                }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height) { }
        public bool Create() => true;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public Sprite()
        {
            texture = new Texture2D();
            rect = new Rect(0, 0, texture.width, texture.height);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public enum ColorSpace { Gamma, Linear }

    public static class QualitySettings
    {
        // URP projects render in linear space.
        public static ColorSpace activeColorSpace => ColorSpace.Linear;
    }
}
