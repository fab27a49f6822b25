/*
 * Converts text to Base64 of DES-CBC ciphertext over its UTF-8 bytes and back, using one fixed key
 * and IV held in static fields, so any output of Encrypt is read back by Decrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BrisaTecUtil.Secret
{
    /// <summary>
    /// DES 对称加解密（App_Data/sms.txt 的存储格式：Base64(DES-CBC(UTF-8 文本))）
    /// </summary>
    public static class SelnolixDes
    {
        /// <summary>
        /// Each string is 8 ASCII characters, giving the 8-byte key and 8-byte IV that DES takes.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("Selnolix");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("BrisaTec");

        public static string Encrypt(string text)
        {
            using (var des = new DESCryptoServiceProvider())
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, des.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    cs.Write(bytes, 0, bytes.Length);
                }
                // Read only after the CryptoStream's using block ends, because disposing it writes
                // the last padded block into ms.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static string Decrypt(string text)
        {
            using (var des = new DESCryptoServiceProvider())
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, des.CreateDecryptor(Key, IV), CryptoStreamMode.Write))
                {
                    // Trim drops surrounding whitespace, such as a trailing newline from a file;
                    // text that is not valid Base64 throws FormatException.
                    var bytes = Convert.FromBase64String(text.Trim());
                    cs.Write(bytes, 0, bytes.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
