using System;
using System.Security.Cryptography;
using System.Text;

namespace NETLib
{
    public class Encryption
    {
        /// <summary>
        /// Decrypts Base64 text whose first 16 bytes are the AES IV and the rest the CBC cipher
        /// text; the AES key is the SHA-256 hash of the password.
        /// </summary>
        public static string Decrypt(string cipherText, string password)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (SHA256 sha = SHA256.Create())
            using (Aes aes = Aes.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(password));
                byte[] iv = new byte[16];
                Array.Copy(data, iv, 16);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
                }
            }
        }
    }
}
