// A stand-in for PdfiumViewer, the Windows Forms PDF viewer over the native pdfium library, which is not
// served here. A document is loaded from its file and checked to be a PDF; the viewer holds it but
// draws no pages.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PdfiumViewer
{
    public class PdfDocument : IDisposable
    {
        private byte[] _data;

        private PdfDocument(byte[] data)
        {
            _data = data;
        }

        public static PdfDocument Load(string path)
        {
            var data = File.ReadAllBytes(path);
            if (data.Length < 5 || Encoding.ASCII.GetString(data, 0, 5) != "%PDF-")
                throw new IOException("Not a PDF file: " + path);
            return new PdfDocument(data);
        }

        public void Dispose()
        {
            _data = null;
        }
    }

    public class PdfViewer : Control
    {
        public PdfDocument Document { get; set; }
    }
}
