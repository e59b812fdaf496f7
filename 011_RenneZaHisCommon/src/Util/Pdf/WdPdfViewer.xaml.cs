/*
 * Shows a PDF file in a maximized modal WPF window that hosts the WinForms PdfiumViewer control.
 * The type initializer makes sure the native pdfium.dll is in the application folder, downloading
 * it if needed, and records whether it is available. OpenPdfViewer does nothing while it is not.
 */
using PdfiumViewer;
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms.Integration;

namespace RenneZa.His.Common.Util.Pdf
{
    public partial class WdPdfViewer : Window
    {
        /// <summary>
        /// Set once in the static constructor. It stays false if the download reports failure or
        /// throws, because the exception is only written to the console.
        /// </summary>
        static bool IsDllInited = false;
        static WdPdfViewer()
        {
            try
            {
                var baseDir = AppDomain.CurrentDomain.BaseDirectory;
                if (!File.Exists(baseDir + "pdfium.dll"))
                {
                    IsDllInited = HisFileUtils.ServiceFileDownload(baseDir, WuPoFilePath.X64Dlls, true, "");
                }
                else
                {
                    IsDllInited = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private PdfViewer _pdfViewer;

        public WdPdfViewer()
        {
            InitializeComponent();
            InitializePdfViewer();
        }

        private void InitializePdfViewer()
        {
            _pdfViewer = new PdfViewer();
            _pdfViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            // The WinForms control is placed inside the XAML's WindowsFormsHost so it can render
            // inside the WPF window.
            windowsFormsHost.Child = _pdfViewer;
        }

        public void OpenFile(string file)
        {
            // Disposes any document already loaded before loading the new one.
            _pdfViewer.Document?.Dispose();
            _pdfViewer.Document = PdfDocument.Load(file);
        }

        public static void OpenPdfViewer(string title, string pdfFile)
        {
            if (!IsDllInited) return;
            var win = new WdPdfViewer()
            {
                Title = title,
                WindowState = System.Windows.WindowState.Maximized
            };
            win.OpenFile(pdfFile);
            // ShowDialog blocks the caller until the viewer window is closed.
            win.ShowDialog();
        }
    }
}
