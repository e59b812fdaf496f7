using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Windows.Media.Imaging;
using QRCoder;

namespace Renneza.Common.Util
{
    /// <summary>
    /// Util: 图片
    /// </summary>
    public static class ImageUtil
    {
        /// <summary>
        /// 等比缩放图片（不放大），保存为 JPEG
        /// </summary>
        /// <param name="fromStream">原图</param>
        /// <param name="savePath">保存路径</param>
        /// <param name="maxWidth">最大宽度</param>
        /// <param name="maxHeight">最大高度</param>
        public static void ZoomAuto(Stream fromStream, string savePath, double maxWidth, double maxHeight)
        {
            using (Image source = Image.FromStream(fromStream, true))
            {
                double scale = Math.Min(1.0, Math.Min(maxWidth / source.Width, maxHeight / source.Height));
                int width = Math.Max(1, (int)Math.Round(source.Width * scale));
                int height = Math.Max(1, (int)Math.Round(source.Height * scale));
                using (Bitmap target = new Bitmap(width, height))
                {
                    using (Graphics g = Graphics.FromImage(target))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.Clear(Color.White);
                        g.DrawImage(source, new Rectangle(0, 0, width, height), new Rectangle(0, 0, source.Width, source.Height), GraphicsUnit.Pixel);
                    }
                    target.Save(savePath, ImageFormat.Jpeg);
                }
            }
        }

        /// <summary>
        /// 下载图片保存为 saveFolder\fileName；returnBytes 时返回图片字节（下载失败返回 null），否则返回 null（下载失败抛出异常）
        /// </summary>
        public static byte[] ImageDownload(string url, string saveFolder, string fileName, bool returnBytes)
        {
            try
            {
                byte[] data;
                using (WebClient client = new WebClient())
                {
                    data = client.DownloadData(url);
                }
                Directory.CreateDirectory(saveFolder);
                File.WriteAllBytes(Path.Combine(saveFolder, fileName), data);
                return returnBytes ? data : null;
            }
            catch (Exception) when (returnBytes)
            {
                return null;
            }
        }

        /// <summary>
        /// 生成二维码图片（width × height 像素的 PNG，存于临时目录）
        /// </summary>
        /// <returns>图片文件路径</returns>
        public static string CreateQrCode(string content, int width, int height)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content ?? "", QRCodeGenerator.ECCLevel.Q))
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                var matrix = data.ModuleMatrix;
                int count = matrix.Count;
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    for (int y = 0; y < count; y++)
                    {
                        for (int x = 0; x < count; x++)
                        {
                            if (matrix[y][x])
                            {
                                int left = x * width / count, top = y * height / count;
                                g.FillRectangle(Brushes.Black, left, top, (x + 1) * width / count - left, (y + 1) * height / count - top);
                            }
                        }
                    }
                }
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
                bitmap.Save(path, ImageFormat.Png);
                return path;
            }
        }

        /// <summary>
        /// 生成二维码图片，宽高为数字文本
        /// </summary>
        public static string CreateQrCode(string content, string width, string height)
        {
            return CreateQrCode(content, int.Parse(width), int.Parse(height));
        }

        /// <summary>
        /// 图片放大（2 倍）或恢复原大小
        /// </summary>
        public static void ImageShowNormalOrBig(System.Windows.Controls.Image image, bool big)
        {
            if (image == null)
                return;
            image.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            image.RenderTransform = new System.Windows.Media.ScaleTransform(big ? 2 : 1, big ? 2 : 1);
        }

        /// <summary>
        /// 从文件加载图片到 Image 控件（加载后不占用文件）
        /// </summary>
        /// <param name="image"></param>
        /// <param name="filePath"></param>
        public static void SetImageSource(System.Windows.Controls.Image image, string filePath)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            bitmap.UriSource = new Uri(Path.GetFullPath(filePath));
            bitmap.EndInit();
            image.Source = bitmap;
        }
    }
}
