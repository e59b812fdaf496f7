/*
 * Converts between byte arrays and hexadecimal text, and reads a whole file into a byte array; the
 * methods share no state.
 */
using System;
using System.Linq;
using System.Text;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// Byte 公共类
    /// </summary>
    public class ByteUtil
    {
        /// <summary>
        /// Bytes字符串型
        /// </summary>
        /// <param name="bytes">字节</param>
        /// <param name="isUpper">是否是大写，默认大写，否小写</param>
        public static string ByteToHexString(byte[] bytes, bool isUpper = true, string linkLine = "")
        {
            StringBuilder byteString = new StringBuilder();
            // linkLine goes before the first byte and after each byte, so {0x1A, 0xFF} with "-"
            // gives "-1A-FF-", and an empty array gives just linkLine.
            byteString.Append(linkLine);
            for (int i = 0; i < bytes.Length; i++)
            {
                byte varByte = bytes[i];
                string byteStringSingle = varByte.ToString(isUpper ? "X2" : "x2");
                byteString.Append(byteStringSingle);
                byteString.Append(linkLine);
            }

            return byteString.ToString();
        }

        /// <summary>
        /// 16进制字符串转 Byte[]
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static byte[] HexStrToBytes(string hexString)
        {
            // Only spaces are stripped, so "1A FF" gives {0x1A, 0xFF}, while other separators
            // reach Convert.ToByte unchanged.
            hexString = hexString.Replace(" ","");
            if ((hexString.Length % 2) != 0)
            {
                hexString += " ";
            }

            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }

            return returnBytes;
        }

        /// <summary>
        /// 获取文件Byte
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static byte[] FileBytes(string path)
        {
            using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                // The length is cast to int, so the file must be smaller than 2 GB.
                return br.ReadBytes((int)fs.Length);
            }
        }
    }
}
