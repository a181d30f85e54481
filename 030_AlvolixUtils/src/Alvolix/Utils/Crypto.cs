using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Alvolix.Utils
{
    /// <summary>
    /// Symmetric encryption of a text, keyed by the string the caller passes. AES-256 in CBC mode;
    /// the key is the SHA-256 of the key string, a fresh IV is put in front of the cipher text, and
    /// the result is Base64 text.
    /// </summary>
    public class Crypto
    {
        private readonly byte[] key;

        public Crypto(string key)
        {
            using (var sha = SHA256.Create())
            {
                this.key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
            }
        }

        public string Encrypt(string plainText)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                using (var ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plainText ?? "");
                        cs.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Reverses Encrypt. An empty text gives an empty text; text that is not this class's
        /// output with this key fails with an exception.
        /// </summary>
        public string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return "";
            byte[] all = Convert.FromBase64String(cipherText);
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                byte[] iv = new byte[aes.BlockSize / 8];
                if (all.Length < iv.Length)
                    throw new CryptographicException("The encrypted text is too short.");
                Array.Copy(all, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(all, iv.Length, all.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
