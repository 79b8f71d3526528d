/*
 * Decrypts base64 TripleDES ciphertext into UTF-8 text, turning any key string into key bytes
 * through its MD5 hash.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FT.TradingBL
{
    public class CommonMethods
    {
        // TripleDES, ECB, PKCS7, keyed with the MD5 hash of the key; cipherText is base64.
        public static string DecryptTDES(string cipherText, string key)
        {
            using (MD5 md5 = MD5.Create())
            using (TripleDES tdes = TripleDES.Create())
            {
                // The MD5 hash is always 16 bytes, a valid TripleDES key length whatever the
                // length of the key string.
                tdes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;
                // Malformed base64 throws FormatException here, and a wrong key usually ends in a
                // CryptographicException when the padding is checked.
                byte[] buffer = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(tdes.CreateDecryptor().TransformFinalBlock(buffer, 0, buffer.Length));
            }
        }
    }
}
