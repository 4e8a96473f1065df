// Stand-in for UnityEngine's Texture, Texture2D and TextureFormat (engine not available here): sizes and a pixel array; EncodeToPNG writes a real PNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        protected int _width, _height;
        public int width { get { return _width; } }
        public int height { get { return _height; } }
    }

    public class Texture2D : Texture
    {
        public readonly TextureFormat format;
        // Row 0 is the bottom row, as in Unity.
        Color32[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipChain argument is ignored here, and the texture holds one level only; Unity
        /// builds mip levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _width = Math.Max(width, 0); _height = Math.Max(height, 0); format = textureFormat;
            _pixels = new Color32[_width * _height];
        }

        // Reads from the active render target (the screen); nothing is drawn here, so the read area comes back opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int y = Math.Max(destY, 0); y < Math.Min(destY + h, _height); y++)
                for (int x = Math.Max(destX, 0); x < Math.Min(destX + w, _width); x++)
                    _pixels[y * _width + x] = new Color32(0, 0, 0, 255);
        }

        /// <summary>
        /// Empty here, as the pixels are only held in memory; in Unity, Apply uploads the changed
        /// pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int bpp = alpha ? 4 : 3;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + _width * bpp];
                for (int y = _height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < _width; x++)
                    {
                        Color32 c = _pixels[y * _width + x];
                        int o = 1 + x * bpp;
                        row[o] = c.r; row[o + 1] = c.g; row[o + 2] = c.b;
                        if (alpha) row[o + 3] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)_width); WriteBE(ihdr, 4, (uint)_height);
            ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBE(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
            crc = Crc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            WriteBE(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        static uint[] s_crcTable;
        static uint Crc(uint crc, byte[] b, int start, int count)
        {
            if (s_crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_crcTable = t;
            }
            for (int i = start; i < start + count; i++) crc = s_crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
