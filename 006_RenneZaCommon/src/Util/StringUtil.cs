/*
 * Converts strings to and from Base64, turning text into bytes with UTF-8 unless another Encoding
 * is passed.
 */
using System;
using System.Text;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// 字符串转换Base64工具类
    /// </summary>
    public class StringUtil
    {
        /// <summary>
        /// 字符串转Base64编号
        /// </summary>
        /// <param name="encodeStr">需要编号的字符串</param>
        /// <param name="encode">字符串使用的编码方式</param>
        /// <returns></returns>
        public static string Base64Encode(string encodeStr, Encoding encode = null)
        {
            encode = encode == null ? Encoding.UTF8 : encode;
            // For example, "ab" in UTF-8 gives the bytes 0x61 0x62, which encode as "YWI=".
            string result = Convert.ToBase64String(encode.GetBytes(encodeStr));

            return result;
        }

        /// <summary>
        /// Base64转字符串
        /// </summary>
        /// <param name="decodeStr">需要转换的Base64编号字符串</param>
        /// <param name="encode">解析时使用的编码方式</param>
        /// <returns></returns>
        public static string Base64Decode(string decodeStr, Encoding encode = null)
        {
            string result = "";
            // Input that is not valid Base64 throws FormatException here, outside the try, so only
            // a failure while turning the bytes into text falls back to returning the input
            // unchanged.
            var bytes = Convert.FromBase64String(decodeStr);
            try
            {
                encode = encode == null ? Encoding.UTF8 : encode;
                result = encode.GetString(bytes);
            }
            catch
            {
                result = decodeStr;
            }
            return result;
        }
    }
}
