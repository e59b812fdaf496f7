/*
 * Encrypts and decrypts text for callers that pass keys and IVs as strings. One AES pair works in
 * ECB mode and one in CBC mode. Each turns UTF-8 text into Base64 ciphertext and back with PKCS7
 * padding, using the key's UTF-8 bytes directly as the AES key. Every call builds its own
 * RijndaelManaged instance, so no state is shared and the calls need no order. Text decrypts only
 * through the matching method with the same key (and, for CBC, the same IV). A separate helper
 * makes random lowercase-alphanumeric strings.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Util
{
    public class EncryptUtil
    {
        
        /// <summary>
        /// Null or empty input returns null, not ciphertext, so an empty string does not survive a
        /// round trip. The key's UTF-8 byte count must be a valid AES key size (16, 24 or 32
        /// bytes): a 16-character ASCII key gives AES-128, and any other size makes the Key setter
        /// throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AesEncrypt(string str, string key)
        {
            if (string.IsNullOrEmpty(str)) return null;
            var toEncryptArray = Encoding.UTF8.GetBytes(str);

            var rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            var cTransform = rm.CreateEncryptor();
            var resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AesDecrypt(string str, string key)
        {
            if (string.IsNullOrEmpty(str)) return null;

            // Input that is not valid Base64 makes FromBase64String throw a FormatException before
            // any decryption starts.
            Byte[] toEncryptArray = Convert.FromBase64String(str);

            var rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            var cTransform = rm.CreateDecryptor();
            var resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Encoding.UTF8.GetString(resultArray);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AesCbcEncrypt(string str, string key, string iv)
        {
            if (string.IsNullOrEmpty(str)) return null;
            var toEncryptArray = Encoding.UTF8.GetBytes(str);

            // The IV's UTF-8 bytes must come to 16, the 128-bit block size, and the same IV string
            // must be passed to AesCbcDecrypt.
            var rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                IV = Encoding.UTF8.GetBytes(iv),
            };

            var cTransform = rm.CreateEncryptor();
            var resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AesCbcDecrypt(string str, string key, string iv)
        {
            if (string.IsNullOrEmpty(str)) return null;

            Byte[] toEncryptArray = Convert.FromBase64String(str);

            var rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                IV = Encoding.UTF8.GetBytes(iv)
            };

            var cTransform = rm.CreateDecryptor();
            var resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>
        /// Each random byte is reduced modulo the 36-character alphabet length to pick one
        /// character, so the result has exactly length characters; byte 37 gives 37 % 36 = 1, the
        /// second character 'w'.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GenerateCharString(int length)
        {
            using (var rng = new RNGCryptoServiceProvider())
            {
                var randomBytes = new byte[length];
                rng.GetBytes(randomBytes);

                var randomChars = randomBytes.Select(b => "qwertyuiopasdfghjklzxcvbnm0123456789"[b % "qwertyuiopasdfghjklzxcvbnm0123456789".Length]).ToArray();

                return new string(randomChars);
            }
        }

    }


    
}
