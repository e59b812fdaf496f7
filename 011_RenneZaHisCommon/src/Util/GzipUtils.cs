/*
 * Converts between strings and Base64 text of their gzip-compressed bytes. CompressString encodes
 * the string with the named encoding, gzips it through Compress and Base64-encodes the result.
 * DecompressString reverses those steps through Decompress, so both sides must use the same
 * encoding name. Failures inside Compress and Decompress surface as a plain Exception that carries
 * only the original message.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Runtime.CompilerServices;

namespace RenneZa.His.Common.Util
{
    public class GzipUtils
    {
        /// <summary>
        /// 压缩
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CompressString(string str, string encoding = "UTF-8")
        {
            return Convert.ToBase64String(Compress(Encoding.GetEncoding(encoding).GetBytes(str)));
        }

        /// <summary>
        /// gzip压缩
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Compress(byte[] data)
        {
            try
            {
                var ms = new MemoryStream();
                // leaveOpen is true so that closing the gzip stream, which writes its final block
                // and footer, does not also close ms before its bytes are copied out.
                var compressedzipStream = new GZipStream(ms, CompressionMode.Compress, true);
                compressedzipStream.Write(data, 0, data.Length);
                compressedzipStream.Close();
                var result = new byte[ms.Length];
                // Rewind after writing; reading from the end position would copy nothing into
                // result.
                ms.Position = 0;
                ms.Read(result, 0, result.Length);
                ms.Close();
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// gzip解压
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecompressString(string str, string encoding = "UTF-8")
        {
            var data = Convert.FromBase64String(str);
            var result = Decompress(data);
            return Encoding.GetEncoding(encoding).GetString(result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Decompress(byte[] data)
        {
            try
            {
                var ms = new MemoryStream(data);
                var compressedzipStream = new GZipStream(ms, CompressionMode.Decompress, true);
                var outBuffer = new MemoryStream();
                // Inflates in 4 KB blocks until Read returns 0, since the decompressed size is not
                // known in advance.
                var block = new byte[4096];
                while (true)
                {
                    var bytesRead = compressedzipStream.Read(block, 0, block.Length);
                    if (bytesRead <= 0) break;
                    outBuffer.Write(block, 0, bytesRead);
                }
                compressedzipStream.Close();
                ms.Close();
                outBuffer.Position = 0;
                // ToArray copies the whole buffer whatever the current position, so the rewind
                // above does not affect the result.
                block = outBuffer.ToArray();
                outBuffer.Close();
                return block;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
