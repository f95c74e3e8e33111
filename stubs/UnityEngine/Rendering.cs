// Stand-in for the Unity engine's rendering types (Texture, Texture2D, Sprite, Material, Shader,
// Renderer) and UnityException. Nothing is drawn: they keep their values;
// Texture2D keeps real pixels and writes real PNG files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        // Null for a texture loaded as an asset: its pixels can't be read, as with an imported
        // texture that is not marked readable.
        private Color32[] _pixels;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        // The format only changes how a graphics card would store the pixels.
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color32[width * height];
        }

        // Coordinates outside the texture repeat it (the default wrap mode).
        public Color GetPixel(int x, int y)
        {
            if (_pixels == null || _pixels.Length == 0)
            {
                throw new UnityException("Texture '" + name + "' is not readable.");
            }
            x = (x % width + width) % width;
            y = (y % height + height) % height;
            return _pixels[y * width + x];
        }

        // Copies the screen area into the texture at (destX, destY). Nothing is drawn, so the
        // screen is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (_pixels == null)
            {
                throw new UnityException("Texture '" + name + "' is not readable.");
            }
            int w = (int)source.width;
            int h = (int)source.height;
            for (int y = Math.Max(destY, 0); y < Math.Min(destY + h, height); y++)
            {
                for (int x = Math.Max(destX, 0); x < Math.Min(destX + w, width); x++)
                {
                    _pixels[y * width + x] = new Color32(0, 0, 0, 255);
                }
            }
        }

        // Uploads the pixels to the graphics card: there is none.
        public void Apply()
        {
        }

        // An 8-bit RGBA PNG of the pixels; row 0 of the texture is the bottom of the image.
        public byte[] EncodeToPNG()
        {
            if (_pixels == null)
            {
                throw new UnityException("Texture '" + name + "' is not readable.");
            }
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = _pixels[y * width + x];
                        z.WriteByte(c.r);
                        z.WriteByte(c.g);
                        z.WriteByte(c.b);
                        z.WriteByte(c.a);
                    }
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream output, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteBigEndian(chunk, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteBigEndian(chunk, chunk.Length - 4, Crc32.Compute(chunk, 4, data.Length + 4));
            output.Write(chunk, 0, chunk.Length);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; } = new Texture2D();

        // The area of the texture that the sprite shows, in pixels.
        public Rect rect { get; set; }

        // The same area: sprites are not packed into atlases here.
        public Rect textureRect { get { return rect; } }

        // Left, bottom, right and top widths of the nine-slice border, in pixels.
        public Vector4 border { get; set; }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        // Each name stands for one shader; no shader code exists here.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!_shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                _shaders.Add(name, shader);
            }
            return shader;
        }
    }

    public class Material : Object
    {
        // A blank material uses the shader of Unity's default UI material.
        public Material() : this(Shader.Find("UI/Default"))
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = string.Empty;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
        }

        public Shader shader { get; set; }
    }

    // Bounds of what it draws: nothing, so a point at its position.
    public class Renderer : Component
    {
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    // CRC-32 (IEEE), as PNG chunks and Animator.StringToHash use it.
    internal static class Crc32
    {
        private static readonly uint[] _table = MakeTable();

        private static uint[] MakeTable()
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
            return table;
        }

        public static uint Compute(byte[] data)
        {
            return Compute(data, 0, data.Length);
        }

        public static uint Compute(byte[] data, int offset, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
            {
                c = _table[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            }
            return c ^ 0xFFFFFFFFu;
        }
    }
}
