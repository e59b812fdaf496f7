/*
 * Turns text into gzip-compressed base64 text and back, doing the compression in memory on byte
 * arrays. CompressString encodes the text, compresses it and base64-encodes the result;
 * DecompressString undoes these steps in reverse order. CaseCommonApi calls the first before
 * upload and the second after download, so both sides need the same encoding name.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace RenneZa.Api.V2.Emr.Api
{
    public class GzipUtils
    {
        /// <summary>
        /// 压缩字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="encoding">字符编码</param>
        /// <returns></returns>
        public static string CompressString(string str, string encoding = "UTF-8")
        {
            return Convert.ToBase64String(Compress(Encoding.GetEncoding(encoding).GetBytes(str)));
        }

        /// <summary>
        /// 压缩字节数组
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Compress(byte[] data)
        {
            var ms = new MemoryStream();
            // leaveOpen is true, so closing the gzip stream writes out its final data without
            // disposing ms, which is read afterwards.
            var zip = new GZipStream(ms, CompressionMode.Compress, true);
            zip.Write(data, 0, data.Length);
            // The stream must be closed before ms.Length is taken, because the last compressed
            // block and the gzip trailer are written on close.
            zip.Close();
            var buffer = new byte[ms.Length];
            ms.Position = 0;
            ms.Read(buffer, 0, buffer.Length);
            ms.Close();
            return buffer;
        }

        /// <summary>
        /// 解压字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="encoding">字符编码</param>
        /// <returns></returns>
        public static string DecompressString(string str, string encoding = "UTF-8")
        {
            // The input must be valid base64 of a gzip stream, such as a value returned by
            // CompressString.
            var ius = Decompress(Convert.FromBase64String(str));
            return Encoding.GetEncoding(encoding).GetString(ius);
        }

        /// <summary>
        /// 解压字节数组
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Decompress(byte[] data)
        {
            var ms = new MemoryStream(data);
            var zip = new GZipStream(ms, CompressionMode.Decompress, true);
            var msreader = new MemoryStream();
            // The output is read in 4096-byte chunks, and Read returns 0 once the compressed
            // stream ends.
            var buffer = new byte[0x1000];
            while (true)
            {
                var reader = zip.Read(buffer, 0, buffer.Length);
                if (reader <= 0)
                {
                    break;
                }

                msreader.Write(buffer, 0, reader);
            }

            zip.Close();
            ms.Close();
            msreader.Position = 0;
            // ToArray copies the whole buffer whatever Position is, so the result is all of the
            // decompressed bytes.
            buffer = msreader.ToArray();
            msreader.Close();
            return buffer;
        }
    }
}
