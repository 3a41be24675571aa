// Stand-in for the Unity engine: Texture2D. Pixels are kept in memory; LoadImage keeps the image bytes and
// reads the size from the PNG header (no decoding); EncodeToPNG writes a valid PNG of the texture's pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color32[] pixels;
        private byte[] loadedImage;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            SetSize(Math.Max(0, width), Math.Max(0, height));
            format = textureFormat;
            // Unity gives a full mip chain down to 1x1 when mipChain is true, while this stub
            // always reports 2 levels.
            mipmapCount = mipChain ? 2 : 1;
            name = "";
        }

        public TextureFormat format { get; private set; }

        public int mipmapCount { get; private set; }

        public override int width
        {
            get { return base.width; }
            set { throw new NotSupportedException("Texture2D width can't be set; use Resize or LoadImage."); }
        }

        public override int height
        {
            get { return base.height; }
            set { throw new NotSupportedException("Texture2D height can't be set; use Resize or LoadImage."); }
        }

        private Color32[] Pixels
        {
            get
            {
                int n = base.width * base.height;
                if (pixels == null || pixels.Length != n) pixels = new Color32[n];
                return pixels;
            }
        }

        /// <summary>Keeps the image bytes and takes the size from a PNG header; false for data that is no PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        /// <summary>
        /// markNonReadable is ignored here; in Unity it drops the CPU copy, so the texture's pixels
        /// can no longer be read or encoded.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int w, h;
            if (!ReadPngSize(data, out w, out h))
            {
                // The engine shows a small placeholder for data it can't read.
                SetSize(8, 8);
                pixels = null;
                loadedImage = null;
                return false;
            }
            SetSize(w, h);
            pixels = null;
            loadedImage = (byte[])data.Clone();
            return true;
        }

        internal static bool ReadPngSize(byte[] data, out int w, out int h)
        {
            w = h = 0;
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++)
            {
                if (data[i] != signature[i]) return false;
            }
            if (data[12] != (byte)'I' || data[13] != (byte)'H' || data[14] != (byte)'D' || data[15] != (byte)'R') return false;
            w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return w > 0 && h > 0;
        }

        /// <summary>
        /// Apply does nothing in this stub; in Unity it uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps)
        {
        }

        /// <summary>Reads the active render target into the texture; nothing is drawn, so the area reads as clear black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            Color32[] dst = Pixels;
            Color32 fill = new Color32(0, 0, 0, 255);
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int tx = destX + x, ty = destY + y;
                    if (tx < 0 || ty < 0 || tx >= base.width || ty >= base.height) continue;
                    dst[ty * base.width + tx] = fill;
                }
            }
            loadedImage = null;
        }

        /// <summary>A PNG of the texture: the loaded image's own bytes, or the pixels written as an 8-bit RGBA PNG.</summary>
        public byte[] EncodeToPNG()
        {
            // Unity re-encodes the texture's pixels, while this stub returns the loaded file's
            // bytes unchanged, even after LoadImage with markNonReadable.
            if (loadedImage != null) return (byte[])loadedImage.Clone();
            return PngWriter.Write(base.width, base.height, Pixels);
        }
    }

    /// <summary>Writes a plain PNG (RGBA, 8 bits a channel, no filtering).</summary>
    internal static class PngWriter
    {
        private static uint[] crcTable;

        public static byte[] Write(int width, int height, Color32[] pixels)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 4];
                // PNG rows go from the top; the texture's row 0 is its bottom.
                for (int y = height - 1; y >= 0; y--)
                {
                    row[0] = 0;
                    for (int x = 0; x < width; x++)
                    {
                        int i = y * width + x;
                        Color32 c = pixels != null && i < pixels.Length ? pixels[i] : new Color32(0, 0, 0, 0);
                        row[1 + x * 4] = c.r;
                        row[2 + x * 4] = c.g;
                        row[3 + x * 4] = c.b;
                        row[4 + x * 4] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            PutInt(ihdr, 0, width);
            PutInt(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            PutInt(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            PutInt(crc, 0, (int)Crc(body));
            s.Write(crc, 0, 4);
        }

        private static uint Crc(byte[] data)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
