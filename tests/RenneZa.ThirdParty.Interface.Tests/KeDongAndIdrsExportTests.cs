using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Interface.IDRS.Fragments;
using RenneZa.ThirdParty.Interface.KeDong;
using Xunit;

namespace RenneZa.ThirdParty.Interface.Tests
{
    // Each test has its own server (the shared one keeps the paths other tests check); the
    // collection keeps the global API address from changing under the other tests.
    [Collection("loopback")]
    public class KeDongAndIdrsExportTests
    {
        [Fact]
        public void KeDong_TokenIsReusedWhileValid_AndAnErrorCodeThrowsWhenAsked()
        {
            using (var server = new LoopbackServer())
            {
                int tokens = 0;
                server.Handler = (path, body) => path == "/api/v2/auth/token"
                    ? "{\"access_token\":\"t" + (++tokens) + "\",\"scope\":\"s\",\"expires_in\":120}"
                    : path == "/api/v2/bad" ? "{\"code\":\"RULE2000\",\"message\":\"违规\"}" : "{\"code\":\"RULE1000\",\"message\":\"ok\"}";
                KeDongApi.GatewayUrl = server.Url + "/";
                KeDongApi.AccessToken = null;
                KeDongApi.ExpiresStart = null;

                Assert.Null(KeDongApi.Post("/ok", "{}").Exception);
                Assert.Null(KeDongApi.Post("/ok", "{}").Exception);
                Assert.Equal(1, tokens);

                var e = Assert.Throws<KeDongRequestException>(() => KeDongApi.Post("/bad", "{}", true));
                Assert.Equal("RULE2000", e.Code);
            }
        }

        [Fact]
        public async Task IdrsDict_ExportWritesHisColumnsUnderTheHisHeaders()
        {
            using (var server = new LoopbackServer())
            {
                RenneZa.Common.Model.AppConfig.Config.ApiUrl = server.Url;
                Renneza.Service.Client.Network.NetUtils.SetApiUrl("");
                server.Handler = (path, body) => JsonConvert.SerializeObject(new { status = 200, code = 200, message = "ok",
                    result = new[] { new { hisCode = "1", hisName = "男", code = "M", name = "男性" } } });
                var vm = new IdrsDictMgrFgmVM();
                vm.ThirdTypeMap = new Dictionary<object, object> { { "0102", "性别" } };
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "idrs" + Guid.NewGuid().ToString("N"))).FullName;

                await vm.ExportDict("0102", folder);

                string[] lines = File.ReadAllLines($"{folder}\\性别.csv");
                Directory.Delete(folder, true);
                Assert.Equal("hisCode,hisName,thirdCode,thirdName", lines[0]);
                Assert.Equal("1,男,M,男性", lines[1]);
            }
        }
    }
}
