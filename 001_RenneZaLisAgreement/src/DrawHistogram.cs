/*
 * Draws a histogram of per-channel counts into a 264×104 bitmap, saves it as a PNG and returns the
 * path that SaveReceiveData.SaveHospitalImage reports. The three public methods share one layout:
 * red axes meeting at (3, 88), labels spaced evenly under the baseline with blue ticks, dashed tan
 * marker lines taken from Sightcings, and a black polyline whose height is count / dDiv. They
 * differ in default labels, in four versus two markers, and in integer versus fractional scaling.
 * Each passes its bitmap to SaveHospitalImage and disposes it, returning an empty path if saving
 * throws.
 */
using System;

namespace RenneZa.Lis.Agreement
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using RenneZa.Common.Util;

    public class DrawHistogram
    {
        /// <summary>
        /// Plot origin: x starts 3 pixels in, and y = 88 is the baseline. Heights are subtracted
        /// from it because image y grows downward.
        /// </summary>
        private static readonly int iOffsetX = 3;
        private static readonly int iOffsetY = 88;
        /// <summary>
        /// Fixed canvas shared by all three plots; the x-axis is drawn to 261, and labels share 235
        /// pixels of it.
        /// </summary>
        private static readonly int imgWidth = 264;
        private static readonly int imgHeight = 104;

        /// <summary>
        /// Each countPiOffsetXel byte is one channel, plotted at x = 3 + i * iSpan. Sightcings
        /// holds four channel indices, scaled by iSightcings into marker x positions.
        /// </summary>
        public static string WBCPaint(string strHoeEquipID, string strMachNO, byte[] countPiOffsetXel, byte[] Sightcings, int iSightcings, int iSpan, double dDiv,string hospitalCode, string[] strRemarks = null)
        {
            if (strRemarks == null)
            {
                strRemarks = new string[] { "", "TL5", "NEU", "LYM", "MON", "EOS", "BAS", "LI", "MI" };
            }

            Bitmap bmp = new Bitmap(imgWidth, imgHeight);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The background is filled white first because a new Bitmap starts out
                // transparent.
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, imgWidth, imgHeight));
                Pen myPenRed = new Pen(Brushes.Red, 1);
                g.DrawLine(myPenRed, iOffsetX, iOffsetY, 261, iOffsetY);
                g.DrawLine(myPenRed, iOffsetX, iOffsetY, iOffsetX, 2);

                myPenRed.Color = Color.Blue;
                int lenStrRemark = strRemarks.Length;
                // Integer division spaces the labels: the default 9 labels give 235 / 9 = 26,
                // placing them at x = 0, 26, 52 … 208. An empty array divides by zero and throws.
                int span = 235 / lenStrRemark;
                int spanX = 0;
                foreach (string item in strRemarks)
                {
                    // No tick is drawn for the first label at x = 0.
                    if (spanX > 0)
                    {
                        g.DrawLine(myPenRed, spanX, iOffsetY, spanX, iOffsetY + 2);
                    }
                    g.DrawString(item, new Font("微软雅黑", 8), Brushes.Black, new PointF(spanX, iOffsetY + 2));
                    spanX += span;
                }

                int iFirstGarea = 0;
                int iSecondGarea = 0;
                int CIfirstGarea = 0;
                int CIsecondGarea = 0;

                // Swallowing the exception covers a null or short Sightcings: positions set before
                // the failure keep their values, and the rest stay 0.
                try
                {
                    // E.g. Sightcings[0] = 40 with iSightcings = 2 puts the first marker at 40 * 2
                    // + 3 = 83.
                    iFirstGarea = Sightcings[0] * iSightcings + iOffsetX;
                    iSecondGarea = Sightcings[1] * iSightcings + iOffsetX;
                    CIfirstGarea = Sightcings[2] * iSightcings + iOffsetX;
                    CIsecondGarea = Sightcings[3] * iSightcings + iOffsetX;
                }
                catch { }

                myPenRed.Color = Color.BurlyWood;
                if (Sightcings != null)
                {
                    // Markers are dashed, with a 2-pixel segment every 4 pixels from y = 10 down
                    // to the baseline.
                    for (int y = 10; y < iOffsetY; y += 4)
                    {
                        g.DrawLine(myPenRed, iFirstGarea, y, iFirstGarea, y + 1);
                        g.DrawLine(myPenRed, iSecondGarea, y, iSecondGarea, y + 1);
                        g.DrawLine(myPenRed, CIfirstGarea, y, CIfirstGarea, y + 1);
                        g.DrawLine(myPenRed, CIsecondGarea, y, CIsecondGarea, y + 1);
                    }
                }
                myPenRed.Color = Color.Black;
                double temp = 0;
                Point pointLast = new Point(0, 0);
                // A zero count draws nothing and keeps temp from the last non-zero channel while
                // pointLast still advances. The next non-zero channel therefore connects from the
                // previous height at the new x.
                for (int i = 0; i < countPiOffsetXel.Length; i++)
                {
                    if (countPiOffsetXel[i] != 0)
                    {
                        // Height is count / dDiv truncated to int: a count of 50 with dDiv 2 rises
                        // 25 pixels and ends at y = 88 - 1 - 25 = 62.
                        temp = countPiOffsetXel[i] / dDiv;
                        // Segments ending at channel 0 or channel 255 are not drawn, so the first
                        // point only seeds pointLast.
                        if (i != 0 && i != 255)
                        {
                            // Both endpoints sit one pixel above the height kept in pointLast, so
                            // a zero-height point lies at y = 87, just above the red baseline at
                            // 88.
                            g.DrawLine(myPenRed, pointLast.X, pointLast.Y - 1, iOffsetX + i * iSpan, iOffsetY - 1 - (int)temp);
                        }
                    }
                    pointLast.X = iOffsetX + i * iSpan;
                    pointLast.Y = iOffsetY - (int)temp;
                }

                myPenRed.Dispose();
                myPenRed = null;
            }
            string path = "";
            try
            {
               // A failure in saving or registering the image is only written to the console and
               // leaves path empty; the bitmap is disposed either way.
               path= SaveHospitalImage(hospitalCode,bmp);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }
            }
            return path;
        }

        /// <summary>
        /// Writes to a relative Image folder under the current directory, creating the folder if
        /// needed, with the file named from SnowflakeTool.NextId(). It returns what
        /// SaveReceiveData.SaveHospitalImage gives for that path and lab code.
        /// </summary>
        private static string SaveHospitalImage(string hospitalCode,Bitmap bmp)
        {
            string savePath = "Image";
            //将图片保存到本地，返回下载路径
            string path = string.Format(@"{0}/{1}.png", savePath, SnowflakeTool.NextId());
            if (!System.IO.Directory.Exists(savePath))
            {
                System.IO.Directory.CreateDirectory(savePath);
            }
            bmp.Save(path, ImageFormat.Png);
             return SaveReceiveData.SaveHospitalImage(path, hospitalCode,2, "");
        }

        /// <summary>
        /// Same layout with two markers. Sightcings values are scaled by the fractional dSightcings
        /// and truncated before the 3-pixel offset is added, e.g. 25 * 1.5 = 37.5 → 37 + 3 = 40.
        /// </summary>
        public static string RBCPaint(string strHoeEquipID, string strMachNO, byte[] countPiOffsetXel, byte[] Sightcings, double dSightcings, int iSpan, double dDiv,string hospitalCode, string[] strRemarks = null)
        {
            if (strRemarks == null)
            {
                strRemarks = new string[] { "", "RBC", "MCV", "MCH", "MCHC", "" };
            }

            Bitmap bmp = new Bitmap(imgWidth, imgHeight);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, imgWidth, imgHeight));
                Pen myPenRed = new Pen(Brushes.Red, 1);
                g.DrawLine(myPenRed, iOffsetX, iOffsetY, 261, iOffsetY);
                g.DrawLine(myPenRed, iOffsetX, iOffsetY, iOffsetX, 2);

                myPenRed.Color = Color.Blue;
                int lenStrRemark = strRemarks.Length;
                int span = 235 / lenStrRemark;
                int spanX = 0;
                foreach (string item in strRemarks)
                {
                    if (spanX > 0)
                    {
                        g.DrawLine(myPenRed, spanX, iOffsetY, spanX, iOffsetY + 2);
                    }
                    g.DrawString(item, new Font("微软雅黑", 8), Brushes.Black, new PointF(spanX, iOffsetY + 2));
                    spanX += span;
                }

                int iFirstGarea = 0;
                int iSecondGarea = 0;

                try
                {
                    iFirstGarea = (int)(Sightcings[0] * dSightcings) + iOffsetX;
                    iSecondGarea = (int)(Sightcings[1] * dSightcings) + iOffsetX;
                }
                catch
                {
                }

                myPenRed.Color = Color.BurlyWood;
                if (Sightcings != null)
                {
                    for (int y = 10; y < iOffsetY; y += 4)
                    {
                        g.DrawLine(myPenRed, iFirstGarea, y, iFirstGarea, y + 1);
                        g.DrawLine(myPenRed, iSecondGarea, y, iSecondGarea, y + 1);
                    }
                }
                myPenRed.Color = Color.Black;
                double temp = 0;
                Point pointLast = new Point(0, 0);
                for (int i = 0; i < countPiOffsetXel.Length; i++)
                {
                    if (countPiOffsetXel[i] != 0)
                    {
                        temp = countPiOffsetXel[i] / dDiv;
                        // Here the skipped end channel is the array's last index rather than 255.
                        if (i != 0 && i != countPiOffsetXel.Length - 1)
                        {
                            // The literal 3 equals iOffsetX, so new points line up with pointLast.
                            g.DrawLine(myPenRed, pointLast.X, pointLast.Y - 1, 3 + i * iSpan, iOffsetY - 1 - (int)temp);
                        }
                    }
                    pointLast.X = iOffsetX + i * iSpan;
                    pointLast.Y = iOffsetY - (int)temp;
                }

                myPenRed.Dispose();
                myPenRed = null;
            }
            string path = "";
            try
            {
                path=SaveHospitalImage(hospitalCode,bmp);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }
            }
            return path;
        }

        /// <summary>
        /// Same as RBCPaint, but the canvas is 24-bit RGB and the channel spacing dSpan may be
        /// fractional: with dSpan 0.5, channel 7 lands at 3 + (int)3.5 = 6.
        /// </summary>
        public static string PLTPaint(string strHoeEquipID, string strMachNO, byte[] countPiOffsetXel, byte[] Sightcings, double dSightcings, double dSpan, double dDiv,string hospitalCode, string[] strRemarks = null)
        {
            if (strRemarks == null)
            {
                strRemarks = new string[] { "", "PLT", "PDW", "MPV", "P-LCR", "" };
            }

            Bitmap bmp = new Bitmap(imgWidth, imgHeight, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, imgWidth, imgHeight));
                Pen myPenRed = new Pen(Brushes.Red, 1);
                g.DrawLine(myPenRed, iOffsetX, iOffsetY, 261, iOffsetY);
                g.DrawLine(myPenRed, iOffsetX, iOffsetY, iOffsetX, 2);

                myPenRed.Color = Color.Blue;
                int lenStrRemark = strRemarks.Length;
                int span = 235 / lenStrRemark;
                int spanX = 0;
                foreach (string item in strRemarks)
                {
                    if (spanX > 0)
                    {
                        g.DrawLine(myPenRed, spanX, iOffsetY, spanX, iOffsetY + 2);
                    }
                    g.DrawString(item, new Font("微软雅黑", 8), Brushes.Black, new PointF(spanX, iOffsetY + 2));
                    spanX += span;
                }

                int iFirstGarea = 0;
                int iSecondGarea = 0;

                try
                {
                    // The offset is added before truncation here; because it is whole, 25 * 1.5
                    // still gives (int)40.5 = 40.
                    iFirstGarea = (int)(Sightcings[0] * dSightcings + iOffsetX);
                    iSecondGarea = (int)(Sightcings[1] * dSightcings + iOffsetX);
                }
                catch
                {

                }

                myPenRed.Color = Color.BurlyWood;
                if (Sightcings != null)
                {
                    for (int y = 10; y < iOffsetY; y += 4)
                    {
                        g.DrawLine(myPenRed, iFirstGarea, y, iFirstGarea, y + 1);
                        g.DrawLine(myPenRed, iSecondGarea, y, iSecondGarea, y + 1);
                    }
                }
                myPenRed.Color = Color.Black;
                double temp = 0;
                Point pointLast = new Point(0, 0);
                for (int i = 0; i < countPiOffsetXel.Length; i++)
                {
                    if (countPiOffsetXel[i] != 0)
                    {
                        temp = countPiOffsetXel[i] / dDiv;
                        if (i != 0 && i != countPiOffsetXel.Length - 1)
                        {
                            g.DrawLine(myPenRed, pointLast.X, pointLast.Y - 1, iOffsetX + (int)(i * dSpan), iOffsetY - 1 - (int)temp);
                        }
                    }
                    pointLast.X = iOffsetX + (int)(i * dSpan);
                    pointLast.Y = iOffsetY - (int)temp;
                }

                myPenRed.Dispose();
                myPenRed = null;
            }
            string path = "";
            try
            {
                path=SaveHospitalImage(hospitalCode,bmp);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }
            }
            return path;
        }
    }
}
