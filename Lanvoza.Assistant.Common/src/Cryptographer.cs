/*
 * Encrypts text with Rijndael in CBC mode with PKCS7 padding and returns it as Base64 or uppercase
 * hex, and hashes passwords with SHA-256. The constructor fixes the key, IV and output format for
 * the life of the instance, so one instance serves every Encrypt call until Dispose clears the
 * algorithm.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Lanvoza.Assistant.Common
{
    /// <summary>
    /// 用店主给出的密钥和向量加密（Rijndael，密钥 16/24/32 字节，向量 16 字节），以及密码的单向散列
    /// </summary>
    public sealed class Cryptographer : IDisposable
    {
        private readonly bool hashKey;

        private readonly bool base64;

        private readonly RijndaelManaged algorithm;

        /// <param name="hashKey">true 时密钥取其 SHA256 散列，否则按原文的 UTF-8 字节使用</param>
        /// <param name="base64">true 时密文为 Base64，否则为十六进制</param>
        public Cryptographer(bool hashKey, bool base64, string key, string iv)
        {
            this.hashKey = hashKey;
            this.base64 = base64;
            this.algorithm = new RijndaelManaged();
            this.algorithm.Mode = CipherMode.CBC;
            this.algorithm.Padding = PaddingMode.PKCS7;
            // With hashKey false the key's UTF-8 bytes must number 16, 24 or 32 or the Key setter
            // throws; with hashKey true any key works, since SHA-256 always yields 32 bytes,
            // giving a 256-bit key.
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            if (this.hashKey)
            {
                using (SHA256 sha = SHA256.Create())
                {
                    keyBytes = sha.ComputeHash(keyBytes);
                }
            }
            this.algorithm.Key = keyBytes;
            // The IV's UTF-8 bytes must number exactly 16, the block size; 16 ASCII characters
            // fit, but each non-ASCII character takes several bytes.
            this.algorithm.IV = Encoding.UTF8.GetBytes(iv);
        }

        public string Encrypt(string plainText)
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            using (ICryptoTransform encryptor = this.algorithm.CreateEncryptor())
            using (MemoryStream stream = new MemoryStream())
            {
                // The CryptoStream must be closed before stream.ToArray, because closing writes
                // the padded final block; a 5-byte input becomes 16 bytes, that is 24 Base64 or 32
                // hex characters.
                using (CryptoStream crypto = new CryptoStream(stream, encryptor, CryptoStreamMode.Write))
                {
                    crypto.Write(plain, 0, plain.Length);
                }
                byte[] cipher = stream.ToArray();
                return this.base64 ? Convert.ToBase64String(cipher) : BitConverter.ToString(cipher).Replace("-", "");
            }
        }

        public static string HashPassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // The same input always gives the same 64 uppercase hex characters, with the
                // dashes BitConverter inserts removed.
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "");
            }
        }

        public void Dispose()
        {
            this.algorithm.Clear();
        }
    }
}
