// Stand-in for Unity's asset types: Texture, Texture2D, RenderTexture, MovieTexture, Sprite, Material, AudioClip.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// How a texture is sampled when scaled.
    /// </summary>
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    /// <summary>
    /// Pixel layout of a texture, with Unity's values.
    /// </summary>
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    /// <summary>
    /// Base of all textures: a size in pixels and a filter mode. No pixels are kept.
    /// </summary>
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// <summary>
    /// A texture that can be encoded to and read from PNG. Its pixels are always blank.
    /// </summary>
    public class Texture2D : Texture
    {
        private static uint[] crcTable;

        private Texture2D()
            : this(32, 32)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
            : this(width, height)
        {
        }

        /// <summary>
        /// Copies pixels from the active render target; a stand-in has none, so nothing changes.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// Takes the size from PNG data. Returns false when the data is not a PNG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < signature.Length; i++)
            {
                if (data[i] != signature[i])
                {
                    return false;
                }
            }
            // IHDR comes first: length (4), type (4), then width and height, big-endian.
            width = ReadInt(data, 16);
            height = ReadInt(data, 20);
            return true;
        }

        /// <summary>
        /// A valid PNG of the texture's size with every pixel black.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8; // bits per channel
            header[9] = 2; // RGB
            WriteChunk(png, "IHDR", header);

            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                // Each row is a filter byte (0, none) and three zero bytes a pixel.
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                typeAndData[i] = (byte)type[i];
            }
            Array.Copy(data, 0, typeAndData, 4, data.Length);

            byte[] number = new byte[4];
            WriteInt(number, 0, data.Length);
            stream.Write(number, 0, 4);
            stream.Write(typeAndData, 0, typeAndData.Length);
            WriteInt(number, 0, (int)Crc32(typeAndData));
            stream.Write(number, 0, 4);
        }

        private static uint Crc32(byte[] bytes)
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
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in bytes)
            {
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static int ReadInt(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }
    }

    /// <summary>
    /// A texture a camera can render into.
    /// </summary>
    public class RenderTexture : Texture
    {
        /// <summary>
        /// The render target that ReadPixels reads from; null for the screen.
        /// </summary>
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// A video. Reports playing from Play until its duration has passed by Time.time, or until
    /// Stop when it loops.
    /// </summary>
    public class MovieTexture : Texture
    {
        private bool playing;
        private float started;
        private AudioClip sound;

        /// <summary>
        /// Length of the video in seconds.
        /// </summary>
        public float duration { get; set; } = 3f;

        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return playing && (loop || Time.time < started + duration); }
        }

        /// <summary>
        /// The video's sound track, as long as the video.
        /// </summary>
        public AudioClip audioClip
        {
            get
            {
                if (sound == null)
                {
                    sound = new AudioClip();
                    sound.name = name;
                    sound.length = duration;
                }
                return sound;
            }
        }

        public void Play()
        {
            playing = true;
            started = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    /// <summary>
    /// A rectangle of a texture drawn as a 2D image.
    /// </summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Where the image lies in its texture, in pixels.
        /// </summary>
        public Rect rect { get; private set; } = new Rect(0f, 0f, 32f, 32f);

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            return sprite;
        }
    }

    /// <summary>
    /// Drawing settings of a renderer: a tint and a texture.
    /// </summary>
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        public Texture mainTexture { get; set; }
    }

    /// <summary>
    /// A sound. Holds only its length.
    /// </summary>
    public class AudioClip : Object
    {
        /// <summary>
        /// Length in seconds.
        /// </summary>
        public float length { get; set; } = 1f;
    }
}
