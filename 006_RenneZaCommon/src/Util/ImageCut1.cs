/*
 * Crops a rectangle out of a bitmap into a new 24-bit image, using X, Y, Width and Height fields
 * fixed at construction. The size is clamped to the image edges per call and the fields are not
 * changed.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace RenneZa.Common.Util
{
    public class ImageCut1
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        /// <summary>
        /// 图片切割
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public Bitmap KiCut1(Bitmap b)
        {
            if (b == null)
            {
                return null;
            }
            int w = b.Width;
            int h = b.Height;
            int width = Width;
            int height = Height;
            // A start point at or beyond the right or bottom edge returns null.
            if (X >= w || Y >= h)
            {
                return null;
            }
            if (X + width > w)
            {
                // The clamp applies to this call only. For example, w=100, X=80, Width=50 gives width
                // 20 here.
                width = w - X;
            }
            if (Y + height > h)
            {
                height = h - Y;
            }

            try
            {
                Bitmap bmpOut = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                Graphics g = Graphics.FromImage(bmpOut);

                Rectangle destRect = new Rectangle(0, 0, width, height);
                // The source rectangle starts at (X, Y) and matches the destination size, so
                // pixels are copied one to one without scaling.
                Rectangle srcRect = new Rectangle(X, Y, width, height);
                g.DrawImage(b, destRect, srcRect, GraphicsUnit.Pixel);
                g.Dispose();

                return bmpOut;
            }
            catch
            {
                // Null is also returned when GDI+ throws, for example when Width or Height is zero
                // or negative.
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
        public ImageCut1(int x, int y, int width, int heigth)
        {
            X = x;
            Y = y;
            Width = width;
            Height = heigth;
        }
    }

}
