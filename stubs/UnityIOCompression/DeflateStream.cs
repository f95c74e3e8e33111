// Stand-in for Unity.IO.Compression (Unity's port of the .NET deflate classes), handed on to System.IO.Compression.
using System.IO;

namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress,
        Compress,
    }

    public class DeflateStream : System.IO.Compression.DeflateStream
    {
        public DeflateStream(Stream stream, CompressionMode mode)
            : base(stream, mode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress)
        {
        }
    }
}
