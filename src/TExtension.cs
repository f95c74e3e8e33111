/*
 * Makes a deep copy of an object by serializing it with BinaryFormatter into a memory stream and
 * reading it back, while a null item yields default(T).
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class TExtension
{
    public static T DeepClone<T>(this T item)
    {
        if (item != null)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memStream, item);
                // Rewinds the stream so deserialization starts from the first written byte.
                memStream.Seek(0, SeekOrigin.Begin);
                var result = (T)binaryFormatter.Deserialize(memStream);
                return result;
            }
        }
        return default(T);
    }
}
