/*
 * Hashes the UTF-8 bytes of a string with MD5 and returns the 16-byte digest as 32 hex digits,
 * lowercase unless isUpper is true; a null input throws from GetBytes.
 */
using System.Text;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// MD5 工具类
    /// </summary>
    public class Md5Util
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string WdMd5(string val, bool isUpper = false)
        {
            var algorithm = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.UTF8.GetBytes(val);
            var hash = algorithm.ComputeHash(bytes);
            string secret = "";
            for (int i = 0; i < hash.Length; i++)
                secret += hash[i].ToString(isUpper ? "X2" : "x2");
            return secret;
        }
    }
}
