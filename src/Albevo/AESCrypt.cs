using System;
using System.Security.Cryptography;
using System.Text;

namespace Albevo
{
    /// <summary>
    /// AES encryption of saved text with the project's key: the text is UTF-8, the result
    /// Base64. Each result starts with its own random IV, so equal texts encrypt differently.
    /// </summary>
    public static class AESCrypt
    {
        /// <summary>
        /// 32 bytes as UTF-8, so AES-256.
        /// </summary>
        const string Key = "Albevo.RollingPharaoh.SaveKey.32";

        public static string Encrypt(string toEncrypt)
        {
            using (Aes aes = CreateAes())
            {
                byte[] plain = Encoding.UTF8.GetBytes(toEncrypt);
                byte[] cipher = aes.EncryptCbc(plain, aes.IV);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string toDecrypt)
        {
            using (Aes aes = CreateAes())
            {
                byte[] data = Convert.FromBase64String(toDecrypt);
                int ivLength = aes.BlockSize / 8;
                byte[] plain = aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength));
                return Encoding.UTF8.GetString(plain);
            }
        }

        static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(Key);
            return aes;
        }
    }
}
