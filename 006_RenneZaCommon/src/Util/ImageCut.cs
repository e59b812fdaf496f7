/*
 * Bitmap helpers built on System.Drawing. Cropping and zooming are instance methods that use the
 * public X, Y, Width and Height fields set through the constructor. The two static converters lock
 * the source as 24-bit pixels and copy both bitmaps into managed byte arrays. They compute a luma
 * value per pixel and write it into an 8-bit indexed bitmap made by CreateGrayscaleImage.
 * SetGrayscalePalette gives that bitmap a palette where index i is the gray (i,i,i), so each
 * stored byte is the pixel's brightness.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;

namespace RenneZa.Common.Util
{
    public class ImageCut
    {
        /// <summary>
        /// Crop rectangle in source pixels; KiCut reads these fields and can shrink Width and
        /// Height.
        /// </summary>
        public int X;
        public int Y;
        public int Width;
        public int Height;

        /// <summary>
        /// 图片切割
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public Bitmap KiCut(Bitmap b)
        {
            if (b == null)
            {
                return null;
            }
            int w = b.Width;
            int h = b.Height;
            // A start point at or beyond the right or bottom edge yields null instead of an empty
            // bitmap.
            if (X >= w || Y >= h)
            {
                return null;
            }
            // The clamped size is written back into the Width and Height fields, so it stays in
            // effect for later calls on the same instance.
            if (X + Width > w)
            {
                Width = w - X;
            }
            if (Y + Height > h)
            {
                Height = h - Y;
            }

            try
            {
                Bitmap bmpOut = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
                Graphics g = Graphics.FromImage(bmpOut);
                Rectangle destRect = new Rectangle(0, 0, Width, Height);
                // The source rectangle covers the whole bitmap, so the entire image is drawn
                // scaled into the Width by Height output.
                Rectangle srcRect = new Rectangle(0, 0, w, h);
                g.DrawImage(b, destRect, srcRect, GraphicsUnit.Pixel);
                g.Dispose();
                return bmpOut;
            }
            catch
            {
                // Any GDI+ failure gives null, for example a zero or negative Width, which makes
                // the Bitmap constructor throw.
                return null;
            }
        }

        /// <summary>
        /// 图片切割
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="heigth"></param>
        public ImageCut(int x, int y, int width, int heigth)
        {
            X = x;
            Y = y;
            Width = width;
            Height = heigth;
        }

        /// <summary>
        /// 图片切割
        /// </summary>
        public ImageCut()
        {
        }

        /// <summary>
        /// 图片缩放
        /// </summary>
        /// <param name="bitmap">原始图片</param>
        /// <param name="destHeight">缩放高度</param>
        /// <param name="destWidth">缩放宽度</param>
        /// <returns></returns>
        public Bitmap ZoomImage(Bitmap bitmap, int destHeight, int destWidth)
        {
            try
            {
                // sourImage is the caller's bitmap itself, not a copy, and it is disposed before
                // returning.
                Image sourImage = bitmap;
                int width = 0, height = 0;
                //按比例缩放  
                int sourWidth = sourImage.Width;
                int sourHeight = sourImage.Height;
                // The image is only shrunk, never enlarged, and keeps its aspect ratio. Example: a
                // 400x200 source into 100x100 gives 400*100 > 200*100, so width=100 and
                // height=100*200/400=50. Integer division truncates.
                if (sourHeight > destHeight || sourWidth > destWidth)
                {
                    if ((sourWidth * destHeight) > (sourHeight * destWidth))
                    {
                        width = destWidth;
                        height = (destWidth * sourHeight) / sourWidth;
                    }
                    else
                    {
                        height = destHeight;
                        width = (sourWidth * destHeight) / sourHeight;
                    }
                }
                else
                {
                    width = sourWidth;
                    height = sourHeight;
                }

                // The canvas always has the requested size, and the area around the scaled image
                // stays transparent.
                Bitmap outBmp = new Bitmap(destWidth, destHeight);
                Graphics g = Graphics.FromImage(outBmp);
                g.Clear(Color.Transparent);

                // 设置画布的描绘质量  
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // The image is centered. In the 400x200 example it is drawn at ((100-100)/2,
                // (100-50)/2) = (0, 25).
                g.DrawImage(sourImage, new Rectangle((destWidth - width) / 2, (destHeight - height) / 2, width, height), 0, 0, sourImage.Width, sourImage.Height, GraphicsUnit.Pixel);
                g.Dispose();

                // 以下代码为保存图片时，设置压缩质量  
                EncoderParameters encoderParams = new EncoderParameters();
                long[] quality = new long[1];
                quality[0] = 100;

                EncoderParameter encoderParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                encoderParams.Param[0] = encoderParam;

                // On success the input bitmap is disposed, so callers must use only the returned
                // bitmap afterwards. On an exception the input is returned as it is.
                sourImage.Dispose();
                return outBmp;
            }
            catch
            {
                return bitmap;
            }
        }

        /// <summary>
        /// 将24位RGB的彩图像转化为8位灰度图像
        /// </summary>
        /// <param name="srcBitmap"></param>
        /// <returns></returns>
        public static Bitmap RGB2Gray(Bitmap srcBitmap)
        {
            int w = srcBitmap.Width;
            int h = srcBitmap.Height;
            Rectangle rect = new Rectangle(0, 0, w, h);
            //Bitmap图像被锁定
            BitmapData srcBmData = srcBitmap.LockBits(rect,
                ImageLockMode.ReadWrite,
                PixelFormat.Format24bppRgb);

            Bitmap dstBitmap = CreateGrayscaleImage(w, h);
            BitmapData dstBmData = dstBitmap.LockBits(rect,
                ImageLockMode.ReadWrite,
                PixelFormat.Format8bppIndexed);

            //取得首地址  
            IntPtr srcPtr = srcBmData.Scan0;
            IntPtr dstPtr = dstBmData.Scan0;

            //像素数  
            int srcBytes = srcBmData.Stride * h;
            byte[] grayValues = new byte[srcBytes];
            int dstBytes = dstBmData.Stride * h;
            byte[] dsrValues = new byte[dstBytes];

            //复制GRB信息到byte数组  
            System.Runtime.InteropServices.Marshal.Copy(srcPtr, grayValues, 0, srcBytes);//from the unmanaged memory to the managed memory. 描述了位图的信息把结果赋值给srcBmData；
            // The destination buffer is read in first, so its padding bytes are written back
            // unchanged.
            System.Runtime.InteropServices.Marshal.Copy(dstPtr, dsrValues, 0, dstBytes);

            //根据Y= 0.299*R + 0.587*G + 0.114*B,Y为亮度
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    int ii = 3 * j;
                    // 24bpp memory holds each pixel as B, G, R, so offset +2 is red. Example:
                    // R=200, G=100, B=50 gives 59.8+58.7+5.7 = 124.2, stored as 124.
                    byte temp = (byte)(grayValues[i * srcBmData.Stride + ii + 2] * 0.299 +
                        grayValues[i * srcBmData.Stride + ii + 1] * 0.587 +
                        grayValues[i * srcBmData.Stride + ii] * 0.114);
                    dsrValues[i * dstBmData.Stride + j] = temp;
                }
            }

            //复制回到内存中去  
            System.Runtime.InteropServices.Marshal.Copy(dsrValues, 0, dstPtr, dstBytes);

            //Bitmap解锁  
            srcBitmap.UnlockBits(srcBmData);
            dstBitmap.UnlockBits(dstBmData);
            return dstBitmap;
        }

        /// <summary>
        /// 将8位或24位RGB的彩图像转化为8位灰度图像
        /// </summary>
        /// <param name="srcBitmap"></param>
        /// <param name="value">阈值</param>
        /// <returns></returns>
        public static Bitmap RGB2WB(Bitmap srcBitmap, byte value)
        {
            // Same pipeline as RGB2Gray, with a threshold applied to the luma of each pixel.
            int w = srcBitmap.Width;
            int h = srcBitmap.Height;
            Rectangle rect = new Rectangle(0, 0, w, h);
            //Bitmap图像被锁定  
            BitmapData srcBmData = srcBitmap.LockBits(rect,
                ImageLockMode.ReadWrite,
                PixelFormat.Format24bppRgb);

            Bitmap dstBitmap = CreateGrayscaleImage(w, h);
            BitmapData dstBmData = dstBitmap.LockBits(rect,
                ImageLockMode.ReadWrite,
                PixelFormat.Format8bppIndexed);

            //取得首地址  
            IntPtr srcPtr = srcBmData.Scan0;
            IntPtr dstPtr = dstBmData.Scan0;

            //像素数  
            int srcBytes = srcBmData.Stride * h;
            byte[] grayValues = new byte[srcBytes];
            int dstBytes = dstBmData.Stride * h;
            byte[] dsrValues = new byte[dstBytes];

            //复制GRB信息到byte数组  
            System.Runtime.InteropServices.Marshal.Copy(srcPtr, grayValues, 0, srcBytes);//from the unmanaged memory to the managed memory. 描述了位图的信息把结果赋值给srcBmData；
            System.Runtime.InteropServices.Marshal.Copy(dstPtr, dsrValues, 0, dstBytes);

            //根据Y= 0.299*R + 0.587*G + 0.114*B,Y为亮度  
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    int ii = 3 * j;
                    byte temp = (byte)(grayValues[i * srcBmData.Stride + ii + 2] * 0.299 +
                        grayValues[i * srcBmData.Stride + ii + 1] * 0.587 +
                        grayValues[i * srcBmData.Stride + ii] * 0.114);
                    // Pixels darker than the threshold become black and the rest white. Example:
                    // with value=128, a luma of 124 gives 0 and a luma of 128 gives 255.
                    if (temp < value)
                    {
                        temp = 0;
                    }
                    else
                    {
                        temp = 255;
                    }
                    dsrValues[i * dstBmData.Stride + j] = temp;
                }
            }

            //复制回到内存中去  
            System.Runtime.InteropServices.Marshal.Copy(dsrValues, 0, dstPtr, dstBytes);

            //Bitmap解锁  
            srcBitmap.UnlockBits(srcBmData);
            dstBitmap.UnlockBits(dstBmData);
            return dstBitmap;
        }

        /// <summary>
        /// 创建灰度图像  
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Bitmap CreateGrayscaleImage(int width, int height)
        {
            // A new 8bppIndexed bitmap does not come with a gray ramp, so the palette is set
            // before the indices can mean brightness.
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            //设置调色板,使之成为灰度图像  
            SetGrayscalePalette(bmp);
            return bmp;
        }

        /// <summary>
        /// 设置灰度级:Index=0:黑色，Index=255:白色  
        /// Gets or sets an array of ARGB (32-bit ARGB) values representing the colors of the palette.
        /// </summary>
        /// <param name="srcImg"></param>
        public static void SetGrayscalePalette(Bitmap srcImg)
        {
            // Only indexed 8-bit images have a 256-entry palette to fill, so any other format is
            // rejected.
            if (srcImg.PixelFormat != PixelFormat.Format8bppIndexed)
                throw new ArgumentException();

            // Bitmap.Palette returns a copy, so the entries are edited on that copy and then
            // assigned back for the change to apply.
            ColorPalette cp = srcImg.Palette;

            System.Drawing.Color[] entries = cp.Entries;
            for (int i = 0; i < 256; i++)
            {
                entries[i] = System.Drawing.Color.FromArgb(i, i, i);
            }
            srcImg.Palette = cp;
        }
    }
}
