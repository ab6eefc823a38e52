// Stand-in for Unity's Material, Shader and Graphics.Blit: property storage and CPU pixel copies (no shaders run).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => props[name] = value;
        public void SetInt(string name, int value) => props[name] = (float)value;
        public void SetColor(string name, Color value) => props[name] = value;
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public void SetTexture(string name, Texture value) => props[name] = value;

        internal T Get<T>(string name) => props.TryGetValue(name, out object v) && v is T t ? t : default(T);
    }

    public static class Shader
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null);

        // Copies source into dest (resampled if sizes differ). Shaders are missing art; the one brush
        // shader the game uses (_IsBrushing, _BrushPosition in UV, _BrushColor, _BrushSize, _BrushType 0 square
        // 1 round, painting only where _MaskTex or _NGMaskTex is opaque) is done on the CPU.
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (dest == null) return;
            int w = dest.width, h = dest.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    float u = (x + 0.5f) / w, v = (y + 0.5f) / h;
                    int i = y * w + x;
                    if (source != null) dest.pixels[i] = source.width == w && source.height == h ? source.pixels[i] : source.Sample(u, v);
                    if (mat != null && mat.Get<float>("_IsBrushing") > 0.5f && InBrush(mat, u, v)) dest.pixels[i] = mat.Get<Color>("_BrushColor");
                }
        }

        private static bool InBrush(Material mat, float u, float v)
        {
            Vector4 p = mat.Get<Vector4>("_BrushPosition");
            float r = mat.Get<float>("_BrushSize") / 2, du = u - p.x, dv = v - p.y;
            bool inside = mat.Get<float>("_BrushType") >= 0.5f ? du * du + dv * dv <= r * r : Math.Abs(du) <= r && Math.Abs(dv) <= r;
            if (!inside) return false;
            Texture mask = mat.Get<Texture>("_MaskTex"), ng = mat.Get<Texture>("_NGMaskTex");
            if (mask == null && ng == null) return true;
            return (mask != null && mask.Sample(u, v).a > 0.5f) || (ng != null && ng.Sample(u, v).a > 0.5f);
        }
    }
}
