using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using RenneZa.Admin.Fragments.Setting;
using Xunit;

namespace RenneZa.Admin.Tests
{
    /// <summary>
    /// Log feedback: the logs of the last two days are zipped, uploaded and recorded, and a user may
    /// send one feedback a day.
    /// </summary>
    [Collection("api server")]
    public class FeedbackTests
    {
        private static List<string> ZipEntries(byte[] upload)
        {
            // The multipart body carries the zip as is: read it from its first local header.
            int start = Enumerable.Range(0, upload.Length - 3).First(i => upload[i] == 'P' && upload[i + 1] == 'K' && upload[i + 2] == 3 && upload[i + 3] == 4);
            var names = new List<string>();
            using (var zip = new ZipInputStream(new MemoryStream(upload, start, upload.Length - start)))
            {
                ZipEntry entry;
                while ((entry = zip.GetNextEntry()) != null) names.Add(entry.Name);
            }
            return names;
        }

        [Fact]
        public void SendZipsOnlyTheRecentLogsUploadsAndRecordsThemThenBlocksForADay()
        {
            // Where the program keeps its logs (the test host gives BaseDirectory without a final separator).
            var logs = AppDomain.CurrentDomain.BaseDirectory + "logs";
            if (Directory.Exists(logs)) Directory.Delete(logs, true);
            Directory.CreateDirectory(logs);
            File.WriteAllText(Path.Combine(logs, "old.log"), "old");
            File.SetLastWriteTime(Path.Combine(logs, "old.log"), DateTime.Now.AddDays(-3));
            RenneZa.His.Common.His.his.HospitalCode = "H01";
            RenneZa.His.Common.His.his.UserId = 7;
            using (var server = new ApiServer())
            {
                var vm = new FeedbackViewModel { FeedbackText = "打印失败" };
                vm.CommandSave.Execute(null);
                Assert.Equal("近2天没有日志文件", vm.Message);

                File.WriteAllText(Path.Combine(logs, "today.log"), "today");
                server.On("10936", ApiServer.Ok("{}"));
                server.On("His/GyClientLogUpload", ApiServer.Ok("{}"));
                server.On("10858", ApiServer.Ok("{\"base_client_log\":[{\"CreateTime\":\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\",\"Status\":0}]}"));
                vm.CommandSave.Execute(null);

                Assert.True(server.WaitFor("10858"));
                byte[] upload;
                lock (server.Requests) upload = server.Requests.First(r => r.Key == "10936").Value;
                Assert.Equal(new[] { "today.log" }, ZipEntries(upload));
                string record = server.Bodies("His/GyClientLogUpload").Single();
                Assert.Contains("打印失败", record);
                Assert.Contains("H01_7_", record);
                for (int i = 0; i < 100 && vm.CanFeedback; i++) Thread.Sleep(50);
                Assert.False(vm.CanFeedback);
            }
        }
    }
}
