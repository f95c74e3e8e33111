/*
 * Copies the rest of a stream, from its current position, into another stream in 81920-byte chunks
 * until Read returns 0.
 */
using System.IO;

public static class StreamExtension
{
    public static void CopyTo(this Stream stream, Stream destination)
    {
        byte[] buffer = new byte[0x14000];
        while (true)
        {
            int count = stream.Read(buffer, 0, buffer.Length);
            int num = count;
            if (count == 0)
            {
                break;
            }
            destination.Write(buffer, 0, num);
        }
    }
}
