// Stand-in for the Unity engine: not the engine.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>A texture whose pixels live in memory; row 0 is the bottom of the image.</summary>
    public class Texture2D : Texture
    {
        private readonly Color[] _pixels;
        private readonly TextureFormat _format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            _format = textureFormat;
            _pixels = new Color[width * height];
        }

        /// <summary>Pixel at (x, y); outside the texture the wrap mode (clamp or repeat) picks the pixel.</summary>
        public Color GetPixel(int x, int y) => _pixels[Wrap(y, height) * width + Wrap(x, width)];

        private int Wrap(int i, int size) =>
            wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(i, 0, size - 1) : ((i % size) + size) % size;

        public void SetPixel(int x, int y, Color color) => _pixels[Wrap(y, height) * width + Wrap(x, width)] = color;

        /// <summary>Uploads to the GPU in Unity; there is no GPU here.</summary>
        public void Apply() { }

        /// <summary>Copies the screen in Unity; headless there is no screen, so the pixels stay.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>The pixels as a PNG file (8-bit RGB for RGB24, else RGBA).</summary>
        public byte[] EncodeToPNG()
        {
            bool alpha = _format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            var raw = new byte[height * (1 + width * channels)];
            int o = 0;
            for (int y = height - 1; y >= 0; y--)
            {   // PNG rows run top down; filter byte 0 (none) starts each row
                raw[o++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color c = _pixels[y * width + x];
                    raw[o++] = ToByte(c.r);
                    raw[o++] = ToByte(c.g);
                    raw[o++] = ToByte(c.b);
                    if (alpha) raw[o++] = ToByte(c.a);
                }
            }

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;                     // bits per channel
            header[9] = (byte)(alpha ? 6 : 2); // colour type: RGBA or RGB
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", Zlib(raw));
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float f) => (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var buffer = new byte[12 + data.Length];
            WriteBigEndian(buffer, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buffer, 4);
            Array.Copy(data, 0, buffer, 8, data.Length);
            WriteBigEndian(buffer, 8 + data.Length, Crc32(buffer, 4, 4 + data.Length));
            png.Write(buffer, 0, buffer.Length);
        }

        private static uint Crc32(byte[] data, int offset, int count)
        {
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        // zlib stream: 2-byte header, raw deflate data, Adler-32 of the uncompressed bytes.
        private static byte[] Zlib(byte[] data)
        {
            var output = new MemoryStream();
            output.WriteByte(0x78);
            output.WriteByte(0x9C);
            using (var deflate = new DeflateStream(output, CompressionLevel.Optimal, true))
                deflate.Write(data, 0, data.Length);
            uint a = 1, b = 0;
            foreach (byte d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            var adler = new byte[4];
            WriteBigEndian(adler, 0, (b << 16) | a);
            output.Write(adler, 0, 4);
            return output.ToArray();
        }
    }
}
