using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BribeFen.TDataWork;
using Renneza.Service.Client.Network;
using RenneZa.BribeFen.Fragments.TDataWork.Loader;
using RenneZa.BribeFen.Utils;
using RenneZa.Common.Model;
using Xunit;

namespace RenneZa.BribeFen.Tests
{
    [Collection("api server")]
    public class ServiceLoaderAndSaveTests
    {
        [Fact]
        public void RequestServiceLoaderPostsANamedServiceToItsPathWithOneSlash()
        {
            using (var server = new ApiServer((path, body) => (200, "[{\"code\":\"01\"}]")))
            {
                AppConfig.Config.ApiUrl = server.Url;
                NetUtils.SetApiUrl("");
                var loader = new TRequestServiceLoader { ServiceName = "his", ServiceId = "depts", ResultType = "list", IsV2 = true };

                loader.Load(new TDataWorkContext(() => new Dictionary<string, object>()));

                Assert.Equal(new[] { "his/depts" }, server.Requests.Select(r => r.Path));
            }
        }

        [Fact]
        public void SaveLeavesNoCopyOfTheTextInTheTempFolder()
        {
            var text = "save-" + Guid.NewGuid();
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            try
            {
                FileUtils.Save(file, text);

                Assert.Equal(text, File.ReadAllText(file));
                Assert.DoesNotContain(Directory.GetFiles(Path.GetTempPath(), "tmp*.tmp"), f => new FileInfo(f).Length == text.Length && File.ReadAllText(f) == text);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
