/*
 * Converts images between GDI+ Bitmap objects, WPF BitmapSource objects, byte arrays, Base64
 * strings and files on disk, and can swap white pixels to transparent and black pixels to white.
 * Each method is static and stands alone. The one exception is Base64StringToImage, which can pass
 * its decoded bitmap through BlackWhiteTransparent before saving. Several methods re-encode the
 * image as JPEG whatever its source format, and the save methods create the target folder first.
 * ImgToBase64String swallows errors and returns null, while the other methods let exceptions
 * escape.
 */
using System;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.IO;
using System.IO.Compression;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// Bitmap 公共类
    /// </summary>
    public class BitmapUtil
    {
        /// <summary>
        /// P/Invoke that releases a GDI object handle, such as the one Bitmap.GetHbitmap creates,
        /// which is not freed by garbage collection.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Bitmap 转 WPF Image.Source
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static BitmapSource BitmapToBitmapImage(Bitmap bitmap)
        {
             // GetHbitmap allocates a new GDI handle on every call, and the finally block deletes
             // it even when the WPF conversion throws, so repeated calls leak no handles.
             IntPtr hBitmap = bitmap.GetHbitmap();
             try
             {
                 return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
             }
             finally
             {
                 DeleteObject(hBitmap);
             }
        }

        /// <summary>
        /// BitmapSource 转 bytes
        /// </summary>
        /// <param name="bitmapSource"></param>
        /// <returns></returns>
        public static byte[] ConvertToBytes(BitmapSource bitmapSource)
        {
            
            byte[] bytes = null;
            // The bytes are always JPEG-encoded, so any alpha channel in the source is lost.
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            MemoryStream ms = new MemoryStream();
            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
            encoder.Save(ms);
            // Save leaves the position at the end, and reading from there would return nothing.
            ms.Position = 0;
            // If the encoder wrote nothing, bytes stays null and the caller gets null rather than
            // an empty array.
            if (ms.Length > 0)
            {
                // Disposing the reader also closes ms, so the later Close is a second, harmless
                // close.
                using (System.IO.BinaryReader br = new System.IO.BinaryReader(ms))
                {
                    bytes = br.ReadBytes((int)ms.Length);
                }
            }
            ms.Close();

            return bytes;
        }

        /// <summary>
        /// 读取图片文件，转换成Base64字符串
        /// </summary>
        /// <param name="Imagefilename"></param>
        public static string ImgToBase64String(string Imagefilename)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                using (Bitmap bmp = new Bitmap(Imagefilename))
                {
                    // The file is re-encoded as JPEG whatever its original format, so the Base64
                    // text always describes a JPEG.
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                byte[] arr = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(arr, 0, (int)ms.Length);
                ms.Close();
                return Convert.ToBase64String(arr);
            }
            catch (Exception ex)//异常
            {
                // Any failure, such as a missing or non-image file, is only written to the
                // console, and the method returns null.
                Console.WriteLine(ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// 将Base64字符串转换为Image并保存
        /// </summary>
        /// <param name="base64Code"></param>
        /// <param name="filePath">保存文件夹路径</param>
        /// <param name="fileName">文件名，使用.格式结尾,默认时间+格式(.jpg)</param>
        public static string Base64StringToImage(string base64Code, string filePath, string fileName, ImageFormat imageFormat, bool changeBackgrouns = false)
        {
            try
            {
                //检查文件夹
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    // An empty or whitespace folder falls back to the application base directory.
                    filePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                }
                // A trailing backslash is forced because the save path below is built by plain
                // concatenation of folder and file name.
                if (!filePath.EndsWith(@"\"))
                {
                    filePath = filePath + @"\";
                }
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                //自动生成文件名 - 时间 - 年月日时分秒毫秒
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    // The default name is a fixed prefix plus a 17-digit timestamp down to
                    // milliseconds; the extension is added later from imageFormat.
                    fileName ="图片" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                }
                string saveFileName = filePath + fileName;

                MemoryStream ms = new MemoryStream(Convert.FromBase64String(base64Code));
                Bitmap bitmap = new Bitmap(ms, changeBackgrouns);

                // Only Jpeg, Bmp, Gif and Png get an extension, so a name of photo with Png is
                // saved as folder\photo.png; any other format leaves the name without one.
                if (imageFormat == ImageFormat.Jpeg)
                {
                    saveFileName += ".jpg";
                }
                else if (imageFormat == ImageFormat.Bmp)
                {
                    saveFileName += ".bmp";
                }
                else if (imageFormat == ImageFormat.Gif)
                {
                    saveFileName += ".gif";
                }
                else if (imageFormat == ImageFormat.Png)
                {
                    saveFileName += ".png";
                }

                if (changeBackgrouns)
                {
                    // The decoded bitmap is disposed inside BlackWhiteTransparent, and the
                    // variable is replaced with the new bitmap it returns.
                    bitmap = BlackWhiteTransparent(bitmap);
                }

                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }

                // A format without alpha, such as Jpeg, drops the transparency that the conversion
                // adds.
                bitmap.Save(saveFileName, imageFormat);
                bitmap.Dispose();
                ms.Close();
                ms.Dispose();

                // The returned path includes the appended extension.
                return saveFileName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 黑色背景变白色，白色背景变透明色
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static Bitmap BlackWhiteTransparent(Bitmap bitmap)
        {
            // White pixels become transparent and black pixels become white. All other pixels keep
            // their RGB. Every pixel but a white one keeps its alpha.
            int width = bitmap.Width;
            int height = bitmap.Height;
            Color color;
            // A new Bitmap(width, height) is 32-bit ARGB, so the zero alpha written below is kept.
            Bitmap bmp = new Bitmap(bitmap.Width, bitmap.Height);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    color = bitmap.GetPixel(i, j);
                    int red = color.R;
                    int green = color.G;
                    int blue = color.B;
                    int alpha = color.A;
                    // Only exact pure white and pure black match, so (254,255,255) counts as
                    // neither. For example, A200 white becomes (0,255,255,255), and A128 black
                    // becomes (128,255,255,255).
                    if (red == 255 && green == 255 && blue == 255)
                    {
                        bmp.SetPixel(i, j, Color.FromArgb(0, red, green, blue));
                    }
                    else if (red == 0 && green == 0 && blue == 0)
                    {
                        bmp.SetPixel(i, j, Color.FromArgb(alpha, 255, 255, 255));
                    }
                    else
                    {
                        bmp.SetPixel(i, j, Color.FromArgb(alpha, red, green, blue));
                    }
                }
            }

            // The input bitmap is disposed here, so callers must not use the one they passed in;
            // setting the parameter to null does not change the caller's variable.
            bitmap.Dispose();
            bitmap = null;
            return bmp;
        }

        /// <summary>
        /// 保存图片字节到 path（建立目录）；gzip 压缩的字节（1F 8B 开头，如 fileType ".gz"）先解压
        /// </summary>
        /// <param name="data">图片或其 gzip 压缩字节</param>
        /// <param name="path">保存路径</param>
        /// <param name="fileType">传来的文件类型</param>
        public static void SaveAndDecompressBytes(byte[] data, string path, string fileType)
        {
            // 1F 8B is the gzip signature. Data shorter than two bytes or without it is written
            // unchanged, whatever fileType says.
            if (data.Length > 1 && data[0] == 0x1F && data[1] == 0x8B)
            {
                using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                using (MemoryStream picture = new MemoryStream())
                {
                    zip.CopyTo(picture);
                    data = picture.ToArray();
                }
            }
            // A bare file name has an empty directory part, so no folder is created and the file
            // is written relative to the current directory.
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // Any existing file at path is overwritten.
            File.WriteAllBytes(path, data);
        }

        /// <summary>
        /// 根据字符串创建图片图片
        /// </summary>
        /// <param name="imgBytes">图片的二进制数据</param>
        /// <param name="fileName">文件路径</param>
        /// <param name="imageFormat">文件格式</param>
        public static void BytesToImage(byte[] imgBytes, string fileName, string imageFormat)
        {
            try
            {
                MemoryStream ms = new MemoryStream(imgBytes);
                Bitmap bmp = new Bitmap(ms);
                ImageFormat format = ImageFormat.Jpeg;
                // Dots are removed so ".png" and "png" both match. The checks are case-sensitive,
                // so "PNG" or any unknown type falls back to Jpeg.
                imageFormat = imageFormat.Replace(".", "");
                if ("jpg".Equals(imageFormat))
                {
                    format = ImageFormat.Jpeg;
                }
                else if ("bmp".Equals(imageFormat))
                {
                    format = ImageFormat.Bmp;
                }
                else if ("gif".Equals(imageFormat))
                {
                    format = ImageFormat.Gif;
                }
                else if ("png".Equals(imageFormat))
                {
                    format = ImageFormat.Png;
                }

                // The folder is everything before the last backslash, so fileName must contain
                // one; without it LastIndexOf gives -1 and Substring throws.
                string folder = fileName.Substring(0, fileName.LastIndexOf(@"\"));
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                bmp.Save(fileName, format);
                bmp.Dispose();
                ms.Close();
                ms.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
