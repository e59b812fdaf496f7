using System;
using System.Security.Cryptography;
using System.Text;

namespace RenneZa.Common.Encrypt
{
    /// <summary>
    /// Digest and Base64 helpers for the third-party clients.
    /// </summary>
    public static class EncryptProvider
    {
        /// <summary>
        /// MD5 of the UTF-8 bytes as lowercase hex: all 32 digits, or the middle 16 (digits 9-24)
        /// for <see cref="MD5Length.L16"/>.
        /// </summary>
        public static string Md5(string srcString, MD5Length length = MD5Length.L32)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(srcString));
                string hex = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                return length == MD5Length.L16 ? hex.Substring(8, 16) : hex;
            }
        }

        /// <summary>
        /// Decodes Base64 text into a UTF-8 string.
        /// </summary>
        public static string Base64Decrypt(string input)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(input));
        }
    }
}
