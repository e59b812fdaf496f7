using System.Collections.Concurrent;
using Xunit;

namespace RenneZa.Lis.Agreement.Tests
{
    public class UploadTests
    {
        [Fact]
        public void HistogramIsDrawnAndUploadedAsPngAndTheReasonReturned()
        {
            var posted = new BlockingCollection<string>();
            FileConstant.FILE_REQUEST_URL = Loopback.ApiServer("Image/wbc.png", posted);
            SaveReceiveData.FILE_UPLOAD_PWD = "k1";
            var counts = new byte[256];
            for (int i = 1; i < 200; i++) counts[i] = (byte)(i % 60);

            string reason = DrawHistogram.WBCPaint("EQ1", "M1", counts, new byte[] { 20, 40, 60, 80 }, 2, 1, 2, "H001");

            Assert.Equal("Image/wbc.png", reason);
            string request = Loopback.Take(posted);
            Assert.StartsWith("/Services/RenneZaLis/Common/Upload/File ", request);
            Assert.Contains("\u0089PNG", request);
            Assert.Matches("name=\"?fileKey\"?\\s+k1", request);
            Assert.Matches("name=\"?HospitalCode\"?\\s+H001", request);
        }
    }
}
