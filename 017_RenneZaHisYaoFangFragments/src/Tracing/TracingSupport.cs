using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// Prints the trace-code labels on the printer named in the local configuration
    /// ("TracingLabelPrinter"; the default printer when blank), one text line per label line
    /// (a leading "~" is the line marker and is not printed).
    /// </summary>
    public static class PrinterManager
    {
        public const string PrinterKey = "TracingLabelPrinter";

        public static void PrintCode(object owner, StringBuilder content)
        {
            string[] lines = content.ToString().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => l.StartsWith("~") ? l.Substring(1) : l).ToArray();
            using (var doc = new PrintDocument())
            using (var font = new Font("SimSun", 9))
            {
                string printer = HisConfiguration.GetConfig(PrinterKey, "");
                if (!string.IsNullOrWhiteSpace(printer)) doc.PrinterSettings.PrinterName = printer;
                doc.DocumentName = "追溯码";
                doc.PrintPage += (s, e) =>
                {
                    float y = e.MarginBounds.Top;
                    foreach (var line in lines)
                    {
                        e.Graphics.DrawString(line, font, Brushes.Black, e.MarginBounds.Left, y);
                        y += font.GetHeight(e.Graphics);
                    }
                };
                doc.Print();
            }
        }
    }

    /// <summary>
    /// The progress texts of running jobs, by the job's owner; a progress display listens to
    /// <see cref="ProgressChanged"/> (null text: the job ended).
    /// </summary>
    public static class WebSocketProgressService
    {
        private static readonly ConcurrentDictionary<int, string> progress = new ConcurrentDictionary<int, string>();

        public static event Action<int, string> ProgressChanged;

        /// <summary>
        /// The text an owner's job shows; null when none runs.
        /// </summary>
        public static string Current(int key) => progress.TryGetValue(key, out string text) ? text : null;

        /// <param name="errorMessage">turns a failure into the text shown</param>
        /// <param name="ignoreCancel">the job can't be cancelled from the display</param>
        public static void ShowProgress(int key, string message, Func<Exception, string> errorMessage = null, bool ignoreCancel = true)
        {
            progress[key] = message;
            ProgressChanged?.Invoke(key, message);
        }

        public static void HideProgress(int key)
        {
            if (progress.TryRemove(key, out _)) ProgressChanged?.Invoke(key, null);
        }
    }

    /// <summary>
    /// Message tokens of the pharmacy pages.
    /// </summary>
    public static class ModuleAction
    {
        /// <summary>
        /// A trace code was rolled back.
        /// </summary>
        public const string YfBackCodeAction = "YfBackCodeAction";
    }
}
