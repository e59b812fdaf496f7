using System.Drawing;
using System.Drawing.Printing;

namespace RenneZa.His.Common
{
    /// <summary>
    /// Prints pictures on a named printer (the default printer when none is named).
    /// </summary>
    public class PrintServiceUtil
    {
        private readonly string _printerName;

        private PrintServiceUtil(string printerName)
        {
            _printerName = printerName;
        }

        public static PrintServiceUtil Install(string printerName)
        {
            return new PrintServiceUtil(printerName);
        }

        /// <summary>
        /// Prints the picture on one page, scaled into the margins; orientation "1" is landscape.
        /// </summary>
        public void StartPrint(Image image, string orientation)
        {
            using (var doc = new PrintDocument())
            {
                if (!string.IsNullOrEmpty(_printerName)) doc.PrinterSettings.PrinterName = _printerName;
                doc.DefaultPageSettings.Landscape = "1".Equals(orientation);
                doc.PrintPage += (s, e) =>
                {
                    var bounds = e.MarginBounds;
                    float scale = System.Math.Min((float)bounds.Width / image.Width, (float)bounds.Height / image.Height);
                    if (scale > 1) scale = 1;
                    e.Graphics.DrawImage(image, bounds.Left, bounds.Top, image.Width * scale, image.Height * scale);
                    e.HasMorePages = false;
                };
                doc.Print();
            }
        }
    }
}
