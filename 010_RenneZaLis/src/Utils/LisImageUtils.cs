/*
 * Builds report images for LIS results. DownLoadImage fetches pictures for image-type items
 * through LisApiUtils into a two-column DataTable, and GetImages wraps that table as a
 * LisReportImages whose Items lists the rows. QualityControlImage draws a monthly quality-control
 * chart and saves it as a PNG in the temp folder. The chart places each day's value on a band from
 * -4 to +4 standard deviations around the target, marks out-of-control days with hollow red
 * circles and joins plotted days with a green line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Data;

using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Models.Valid;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Utils
{
    /// <summary>
    /// 图片处理函数
    /// </summary>
    public class LisImageUtils
    {
        /// <summary>
        /// 下载图像并返回DataTable
        /// </summary>
        /// <param name="applyProjects"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable DownLoadImage(List<ApplyProject> applyProjects)
        {
            // Columns are added before any row, so an empty or fully skipped input still returns a
            // table with parameter (byte[]) and resultdesc (string) columns.
            var dateList = new DataTable();
            
            dateList.Columns.Add("parameter", typeof(byte[]));
            dateList.Columns.Add("resultdesc");

            //下载图像类型
            List<ApplyProject> list = applyProjects.FindAll(m => m.ResultType == 2);

            // Only items whose ResultType is 2 reach this loop. FindAll above needs a non-null
            // list, which GetImages ensures by passing an empty one for null.
            if (list?.Count > 0)
            {
                foreach (ApplyProject aa in list)
                {
                    string imgFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"img\");
                    if (!string.IsNullOrWhiteSpace(aa.ResultValue))
                    {
                        // ResultValue is passed to ImageDownload as the image source, and a null
                        // result adds no row. The table can therefore hold fewer rows than there
                        // are image items.
                        byte[] imgByte = LisApiUtils.ImageDownload(aa.ResultValue, imgFolder);
                        if (imgByte != null)
                        {
                            DataRow dr = dateList.NewRow();
                            dr["resultdesc"] = aa.ChannelName;
                            dr["parameter"] = imgByte;
                            dateList.Rows.Add(dr);
                        }
                    }
                }
            }
            return dateList;
        }

        /// <summary>
        /// 生成质控图返回保存路径
        /// </summary>
        /// <param name="sampleInfo">质控样本信息</param>
        /// <param name="sampleProject">质控样本项目</param>
        /// <param name="month">月份</param>
        /// <param name="equipName">设备名称</param>
        /// <param name="dayResults">月份质控结果</param>
        /// <param name="dayOutCtrl">月份结果是否通过(先判断-3s和3s,然后2s,然后-1s,1s)</param>
        /// <param name="height"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string QualityControlImage(QcSampleInfo sampleInfo, QcSampleProject sampleProject, string month, string equipName, double[] dayResults, bool[] dayOutCtrl, int height, int width, int xStart = 30, int yStart = 60)
        {
            //获取靶值和标准差
            double aimValue = double.Parse(sampleProject.TargetValue);
            // Like TargetValue, StandardDeviation must parse as a number or double.Parse throws
            // before any drawing. It later divides each day's deviation to turn it into pixels.
            double standardValue = double.Parse(sampleProject.StandardDeviation);

            //创建一张全新的图片
            Bitmap bmp = new Bitmap(width + xStart + xStart, height + yStart + 30);

            //画路径
            int xPathEnd = xStart + width;
            // The plot area runs from xStart to xPathEnd and from yStart down to yPathStart. The
            // bitmap adds xStart on both sides and 30 pixels below for day labels; for example,
            // height 400 and yStart 60 give yPathStart 460.
            int yPathStart = yStart + height;
            using (Graphics g = Graphics.FromImage(bmp))
            {
                //背景色为白色
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, bmp.Width, bmp.Height));

                //画路径
                Pen pen = new Pen(Brushes.Black, 1.0f);
                //路径
                Pen lineBreakPen = new Pen(Color.Red, 1.0f);
                //点
                SolidBrush pointBrush = new SolidBrush(Color.Green);
                //线条
                Pen greenPen = new Pen(Color.Green, 1.0f);

                //分为天数
                int dayCount = dayResults.Length;
                //30天生成30份
                int daySpace = width / (dayCount + 1);
                //一个西格玛占据的像素
                int sigamPixel = height / 8;

                // Example: height 400 gives 50 pixels per sigma, and width 640 over 31 days gives
                // daySpace 640/32 = 20. Day 1 then sits at x 50 and day 31 at 650, inside xPathEnd
                // 670.
                int lStart = xStart - 5;

                //靶值坐标
                int aimY = 0;
                //画路径
                for (int i = -4; i <= 4; i++)
                {
                    // Levels run bottom to top. With yPathStart 460 and sigma 50, i = -4 gives y
                    // 460, i = 0 gives 260 (the target line, kept in aimY) and i = 4 gives 60.
                    int y = yPathStart - (i + 4) * sigamPixel;
                    // The target line and the two outer limits are solid black. The vertical axis
                    // is drawn once, on the top pass.
                    if (i == -4 || i == 4 || i == 0)
                    {
                        //最外面的两个线100%
                        g.DrawLine(pen, xStart, y, xPathEnd, y);

                        //左边两条线
                        if (i == 4)
                        {
                            g.DrawLine(pen, xStart, yPathStart, xStart, y);
                        }
                    }
                    else
                    {
                        // Inner levels get custom dashed lines: red for ±3, blue for ±2 and green
                        // for ±1.
                        Color color = Color.White;
                        float[] patterns = { 5, 10, 15, 25 };

                        //其他线条
                        if (i == -3 || i == 3)
                        {
                            color = Color.Red;
                            float[] p = { 12, 4, 4, 4, 4, 4 };
                            patterns = p;
                        }
                        else if (i == -2 || i == 2)
                        {
                            color = Color.Blue;
                            float[] p = { 12, 4, 4, 4 };
                            patterns = p;
                        }
                        else if (i == -1 || i == 1)
                        {
                            color = Color.Green;
                            float[] p = { 4, 4 };
                            patterns = p;
                        }

                        //画虚线
                        Pen dashPen = new Pen(color, 1.0f);
                        dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        dashPen.DashPattern = patterns;
                        g.DrawLine(dashPen, xStart, y, xPathEnd, y);
                    }

                    //文字
                    if (i == 0)
                    {
                        g.DrawString("x", new Font("微软雅黑", 8), Brushes.Red, new PointF(lStart - 20, y - 5));
                    }
                    else
                    {
                        g.DrawString(i.ToString(), new Font("微软雅黑", 8), Brushes.Black, new PointF(lStart - (i < 0 ? 15 : 8), y - 5));
                    }

                    if (i == 0)
                    {
                        aimY = y;
                    }
                }

                //画折线
                Point lastPoint = new Point(0, 0);
                // Day i reads dayResults[i - 1] and dayOutCtrl[i - 1], so dayOutCtrl must be at
                // least as long as dayResults. double.MaxValue marks a day without a result, which
                // gets no point and leaves lastPoint unchanged.
                for (int i = 1; i <= dayCount; i++)
                {
                    //x轴
                    int x = xStart + i * daySpace;
                    //最后y轴结果
                    double res = dayResults[i - 1];
                    //有数据
                    if (res != double.MaxValue)
                    {
                        //y轴
                        int y = (int)(aimY - (res - aimValue) * sigamPixel / standardValue);

                        //画点分为两种
                        if (dayOutCtrl[i - 1])
                        {
                            //失控的话不能被覆盖
                            g.DrawEllipse(lineBreakPen, x - 3, y - 3, 6, 6);
                        }
                        else
                        {
                            //临时修改
                            var oldsmoothMode = g.SmoothingMode;
                            //设置带抗锯齿 的平滑模式
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                            //绘制图像
                            g.FillEllipse(pointBrush, x - 3, y - 3, 6, 6);
                            //恢复平滑模式
                            g.SmoothingMode = oldsmoothMode;
                        }

                        //画线，如果是1号那么不用画
                        if (i != 1 && lastPoint.X != 0 && lastPoint.Y != 0)
                        {
                            // lastPoint starts at (0,0), so no segment is drawn until a day has
                            // been plotted. A day without data keeps the previous point, so the
                            // line bridges the gap.
                            g.DrawLine(greenPen, lastPoint.X, lastPoint.Y, x, y);
                        }

                        // Recorded after drawing so the next plotted day joins to this one. For
                        // example, target 5.0, SD 0.5 and a result of 6.0 is 2 SD up, giving y =
                        // 260 - 2 × 50 = 160.
                        lastPoint.X = x;
                        lastPoint.Y = y;
                    }
                }

                //在填充一个区域，防止绘制超出范围
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, bmp.Width, yStart - 1));
                // These white fills erase points and segments that fell outside the ±4 SD band.
                // They must come after plotting and before the day ticks and header text, which
                // they would otherwise erase.
                g.FillRectangle(Brushes.White, new Rectangle(0, yPathStart + 1, bmp.Width, bmp.Height - yPathStart - 1));

                //画天
                for (int i = 1; i <= dayCount; i++)
                {
                    //x轴
                    int x = xStart + i * daySpace;

                    //y轴
                    int y = yPathStart;

                    //线
                    g.DrawLine(pen, x, y, x, y + 5);

                    g.DrawString(i.ToString(), new Font("微软雅黑", 8), Brushes.Black, new PointF(x - (i < 10 ? 4 : 6), y + 10));
                }

                //上面6行字
                g.DrawString("靶值：" + sampleProject.TargetValue, new Font("微软雅黑", 12f), Brushes.Black, new PointF(3 * daySpace + xStart, 5f));
                // Header columns sit at 3, 13 and 23 day spaces from xStart in two rows, so their
                // spacing follows the number of days.
                g.DrawString("标准差：" + sampleProject.StandardDeviation, new Font("微软雅黑", 12f), Brushes.Black, new PointF(13 * daySpace + xStart, 5f));
                g.DrawString("CCV：" + sampleProject.Ccv, new Font("微软雅黑", 12f), Brushes.Black, new PointF(23 * daySpace + xStart, 5f));

                g.DrawString("质控品：" + sampleInfo.QualityControlName + "@批次：" + sampleInfo.Batch + "#", new Font("微软雅黑", 12f), Brushes.Black, new PointF(3 * daySpace + xStart, 30f));
                g.DrawString("月份：" + month, new Font("微软雅黑", 12f), Brushes.Black, new PointF(13 * daySpace + xStart, 30f));
                g.DrawString("设备：" + equipName, new Font("微软雅黑", 12f), Brushes.Black, new PointF(23 * daySpace + xStart, 30f));

                //销毁
                pen.Dispose();
                lineBreakPen.Dispose();
                pointBrush.Dispose();
                greenPen.Dispose();
            }

            // Each chart gets its own file in the temp folder, named by a GUID without hyphens.
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".png");

            try
            {
                bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // A failed save is written to the console and returned as an empty string rather
                // than thrown. The bitmap is still disposed in finally.
                fileName = "";
            }
            finally
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                }
            }
            return fileName;
        }

        /// <summary>
        /// The result pictures of the projects (as DownLoadImage gives them) for a report's picture
        /// section; Items are its rows.
        /// </summary>
        public static LisReportImages GetImages(List<ApplyProject> applyProjects)
        {
            // Merge copies the downloaded table's columns and rows into the empty LisReportImages.
            // A null list becomes an empty one, giving an empty table.
            var images = new LisReportImages();
            images.Merge(DownLoadImage(applyProjects ?? new List<ApplyProject>()));
            return images;
        }
    }

    /// <summary>A report's picture rows (resultdesc, parameter).</summary>
    public class LisReportImages : DataTable
    {
        /// <summary>
        /// Each access builds a new list of the current rows, so changes to that list do not affect
        /// the table.
        /// </summary>
        public List<DataRow> Items => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<DataRow>(Rows));
    }
}
