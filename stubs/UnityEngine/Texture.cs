// Stand-in for Unity's textures (engine not available here): pixels are kept in memory and PNG files are real.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Unity's TextureFormat has many more members; the two kept here have the same numbers as in
    /// Unity.
    /// </summary>
    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        internal Texture()
        {
        }

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture()
        {
            EngineHost.Resetting += () => active = null;
        }

        internal RenderTexture() : this(256, 256, 24)
        {
        }

        /// <summary>
        /// The depth argument is ignored here, while Unity keeps it as the bit count of the depth
        /// buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }

        public static RenderTexture active { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] crcTable;

        private readonly TextureFormat format;
        private Color[] pixels;

        internal Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored and no mipmaps are made, unlike Unity, which builds a mip chain when
        /// it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Resize(width, height);
        }

        private void Resize(int width, int height)
        {
            m_Width = Math.Max(width, 1);
            m_Height = Math.Max(height, 1);
            pixels = new Color[m_Width * m_Height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                pixels[y * m_Width + x] = color;
            }
        }

        // Nothing is rendered here, so the active render target reads as opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 1f));
                }
            }
        }

        /// <summary>
        /// Unity uploads the changed pixels to the GPU here; with nothing drawn, this stub does
        /// nothing.
        /// </summary>
        public void Apply()
        {
        }

        // An 8-bit RGBA PNG; row 0 of the texture is the bottom row of the image.
        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[m_Height * (m_Width * 4 + 1)];
            int i = 0;
            for (int y = m_Height - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (int x = 0; x < m_Width; x++)
                {
                    Color c = pixels[y * m_Width + x];
                    raw[i++] = ToByte(c.r);
                    raw[i++] = ToByte(c.g);
                    raw[i++] = ToByte(c.b);
                    raw[i++] = format == TextureFormat.RGB24 ? (byte)255 : ToByte(c.a);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            byte[] header = new byte[13];
            WriteInt(header, 0, m_Width);
            WriteInt(header, 4, m_Height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Takes a PNG's size; its pixels stay blank, as nothing reads them back.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 33 || !data.AsSpan(0, 8).SequenceEqual(Signature))
            {
                return false;
            }
            Resize(ReadInt(data, 16), ReadInt(data, 20));
            return true;
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }

        private static int ReadInt(byte[] data, int at)
        {
            return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
        }

        private static void WriteInt(byte[] data, int at, int value)
        {
            data[at] = (byte)(value >> 24);
            data[at + 1] = (byte)(value >> 16);
            data[at + 2] = (byte)(value >> 8);
            data[at + 3] = (byte)value;
        }

        private static void WriteChunk(Stream png, string type, byte[] body)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            png.Write(head, 0, 8);
            png.Write(body, 0, body.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), body, 0, body.Length) ^ 0xFFFFFFFFu;
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)crc);
            png.Write(tail, 0, 4);
        }

        private static uint Crc(uint crc, byte[] data, int start, int count)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                crcTable = table;
            }
            for (int i = start; i < start + count; i++)
            {
                crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }
    }

    public static class ScreenCapture
    {
        // Nothing is rendered here: the screenshot is a blank (black) image of the screen's size,
        // written under Application.persistentDataPath unless the name is a full path.
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Texture2D image = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            File.WriteAllBytes(path, image.EncodeToPNG());
        }
    }
}
