using System.Drawing;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Renneza.Common.Util;
using Xunit;

namespace RenneZa.Common.Tests
{
    public class ImageTests
    {
        [Fact]
        public void ZoomAuto_ShrinksToFitKeepingRatioButNeverEnlarges()
        {
            Assert.Equal(new Size(1024, 512), Zoom(2048, 1024));
            Assert.Equal(new Size(256, 1024), Zoom(500, 2000));
            Assert.Equal(new Size(300, 200), Zoom(300, 200));
        }

        [Fact]
        public void CreateQrCode_DrawsTheCodeAtTheAskedSize()
        {
            string path = ImageUtil.CreateQrCode("https://invoice.example/scan?id=1", "350", "350");
            try
            {
                using var bmp = new Bitmap(path);
                Assert.Equal(new Size(350, 350), bmp.Size);
                var matrix = new QRCoder.QRCodeGenerator().CreateQrCode("https://invoice.example/scan?id=1", QRCoder.QRCodeGenerator.ECCLevel.Q).ModuleMatrix;
                double module = 350.0 / matrix.Count;
                for (int y = 0; y < matrix.Count; y++)
                    for (int x = 0; x < matrix.Count; x++)
                        Assert.Equal(matrix[y][x], bmp.GetPixel((int)((x + 0.5) * module), (int)((y + 0.5) * module)).R < 128);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ImageDownload_SavesTheFileAndGivesBytesOrFails()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            byte[] image = { 0xFF, 0xD8, 1, 2, 3 };
            Task.Run(async () =>
            {
                while (true)
                {
                    var ctx = await listener.GetContextAsync();
                    ctx.Response.StatusCode = ctx.Request.Url.AbsolutePath == "/img/a1" ? 200 : 404;
                    if (ctx.Response.StatusCode == 200) ctx.Response.OutputStream.Write(image, 0, image.Length);
                    ctx.Response.Close();
                }
            });
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                Assert.Equal(image, ImageUtil.ImageDownload(url + "img/a1", folder, "a1.jpg", true));
                Assert.Equal(image, File.ReadAllBytes(Path.Combine(folder, "a1.jpg")));
                Assert.Null(ImageUtil.ImageDownload(url + "img/b2", folder, "b2.jpg", true));
                Assert.ThrowsAny<WebException>(() => ImageUtil.ImageDownload(url + "img/b2", folder, "b2.jpg", false));
                Assert.False(File.Exists(Path.Combine(folder, "b2.jpg")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SaveAndDecompressBytes_WritesThePictureUnzippedWhenGzipped()
        {
            byte[] picture = { 0xFF, 0xD8, 0xFF, 0xE0, 9, 8, 7 };
            var zipped = new MemoryStream();
            using (var gz = new System.IO.Compression.GZipStream(zipped, System.IO.Compression.CompressionMode.Compress))
                gz.Write(picture, 0, picture.Length);
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                RenneZa.Common.Util.BitmapUtil.SaveAndDecompressBytes(zipped.ToArray(), Path.Combine(folder, "Ecg", "a.jpg.gz"), ".gz");
                Assert.Equal(picture, File.ReadAllBytes(Path.Combine(folder, "Ecg", "a.jpg.gz")));
                RenneZa.Common.Util.BitmapUtil.SaveAndDecompressBytes(picture, Path.Combine(folder, "b.jpg"), ".jpg");
                Assert.Equal(picture, File.ReadAllBytes(Path.Combine(folder, "b.jpg")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void BlackWhiteTransparent_MakesWhiteTransparentAndKeepsAlpha()
        {
            var source = new Bitmap(3, 1);
            source.SetPixel(0, 0, Color.White);
            source.SetPixel(1, 0, Color.Black);
            source.SetPixel(2, 0, Color.FromArgb(128, 200, 10, 10));
            using var result = RenneZa.Common.Util.BitmapUtil.BlackWhiteTransparent(source);
            Assert.Equal(0, result.GetPixel(0, 0).A);
            Assert.Equal(Color.White.ToArgb(), result.GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.FromArgb(128, 200, 10, 10).ToArgb(), result.GetPixel(2, 0).ToArgb());
        }

        private static Size Zoom(int width, int height)
        {
            var source = new MemoryStream();
            using (var bmp = new Bitmap(width, height))
            {
                bmp.Save(source, System.Drawing.Imaging.ImageFormat.Png);
            }
            source.Position = 0;
            string path = Path.GetTempFileName();
            try
            {
                ImageUtil.ZoomAuto(source, path, 1024.0, 1024.0);
                using var result = Image.FromFile(path);
                return result.Size;
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
