// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat and ScaleMode. A
// Texture2D keeps its pixels for real (SetPixel, EncodeToPNG writes a real PNG of them); nothing
// is drawn, so ReadPixels finds nothing on the screen to read. A loaded (placeholder) texture is
// blank, 64x64.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class Texture : Object
    {
        internal int w = 64, h = 64;
        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    public sealed class RenderTexture : Texture { }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        Texture2D() { pixels = new Color[w * h]; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        /// <summary>
        /// The format and mipmap arguments are ignored in this stub: pixels are kept as floats and
        /// EncodeToPNG always writes 8-bit RGBA, while Unity stores the texture in the chosen
        /// format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width; h = height;
            pixels = new Color[w * h];
        }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where it uploads the changes made by SetPixel
        /// to the GPU.
        /// </summary>
        public void Apply() { }
        /// <summary>
        /// Leaves the pixels unchanged in this stub, unlike Unity, which copies the given rectangle
        /// of the active render target into the texture at (destX, destY).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        // RGBA, 8 bits a channel, rows from the top (the texture's row 0 is its bottom)
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[y * w + x];
                    foreach (float v in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f));
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 6, 0, 0, 0 });
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            Int(s, (uint)data.Length); s.Write(body); Int(s, Crc(body));
        }
        static void Int(Stream s, uint v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }); }
        static uint Crc(byte[] b)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte x in b) { c ^= x; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
            return ~c;
        }
    }
}
