/*
 * Hashes the UTF-8 bytes of a string with SHA-1 and returns the 20-byte digest as 40 hex
 * characters, lowercase unless isUpper is true; the SHA1 instance is disposed after each call.
 */
using System.Text;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// SHA-1 加密算法
    /// </summary>
    public class Sha1Util
    {
        /// <summary>
        /// 加签
        /// </summary>
        /// <param name="val">需加密内容</param>
        /// <param name="isUpper">结果是否大写</param>
        /// <returns>十六进制摘要</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Sha1(string val, bool isUpper = false)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                // A null val throws from GetBytes before any hashing.
                byte[] bytes = Encoding.UTF8.GetBytes(val);
                byte[] hash = sha1.ComputeHash(bytes);
                StringBuilder secret = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    secret.Append(hash[i].ToString(isUpper ? "X2" : "x2"));
                }

                return secret.ToString();
            }
        }
    }
}
