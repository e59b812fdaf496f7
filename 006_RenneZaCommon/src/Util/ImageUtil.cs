using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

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
