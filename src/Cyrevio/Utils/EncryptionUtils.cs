/*
 * Turns bytes back into text by XOR-ing each byte with a fixed repeating key and decoding the
 * result as UTF-8. XOR is its own inverse, so applying Convert twice returns the original bytes.
 */
using System;
using System.IO;
using System.Text;


namespace Cyrevio.Utils {
    /// <summary>
    /// 加密工具
    /// </summary>
    public class EncryptionUtils {

        /// <summary>
        /// 文字異或
        /// </summary>
        private static readonly byte[] GARBLE = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

        /// <summary>
        /// 解密文字
        /// </summary>
        public static string DecryptText(byte[] data) {
            // Null and empty input both give null rather than an empty string.
            if (data == null || data.Length == 0) {
                return null;
            }
            return Encoding.UTF8.GetString(Convert(data));
        }
        /// <summary>
        /// 轉換資料
        /// </summary>
        private static byte[] Convert(byte[] data) {
            using (MemoryStream ms = new MemoryStream()) {
                int mapLength = GARBLE.Length;
                for (int i = 0, len = data.Length; i < len; i++) {
                    // The key index wraps, so byte i uses key byte i mod the key length; the
                    // output is the same length as the input.
                    byte b = (byte)((byte)(data[i] & 0xFF) ^ GARBLE[i % mapLength]);
                    ms.WriteByte(b);
                }
                return ms.ToArray();
            }
        }
    }
}
