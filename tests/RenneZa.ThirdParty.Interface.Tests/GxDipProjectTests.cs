using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BribeFen.Model;
using BribeFen.TDataWork;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.BribeFen.Fragments.TDataWork.Loader;
using RenneZa.BribeFen.Utils;
using RenneZa.ThirdParty.Interface.GxDip;
using Xunit;

namespace RenneZa.ThirdParty.Interface.Tests
{
    /// <summary>
    /// The GxDip project GxDipApi's static constructor loads (resource "conventionQuery"). The constructor itself
    /// can't load it under Mono: TDataWorkProject.FromFile reads the converter list through WorkDriverManager,
    /// whose WorkDriver holds WPF controls, so uploadMgr stays null here. The test takes FromFile's steps on the
    /// same resource and runs the auth work as GxDipApi.Init does.
    /// </summary>
    [Collection("loopback")]
    public class GxDipProjectTests
    {
        private readonly LoopbackServer server;

        public GxDipProjectTests(ServerFixture fixture)
        {
            server = fixture.Server;
            RenneZa.Common.Model.AppConfig.Config.ApiUrl = server.Url;
            Renneza.Service.Client.Network.NetUtils.SetApiUrl("");
            RenneZa.His.Common.His.his.HospitalCode = "H01";
        }

        private static string Resource(System.Reflection.Assembly assembly, string name)
        {
            using (var stream = assembly.GetManifestResourceStream(name))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void TheUploadProjectLoadsAndItsAuthWorkPutsTheAuthInfo()
        {
            var conv = JArray.Parse(Resource(typeof(TDataWorkProject).Assembly, "conv"))[0]["dict_map"]["conv"].ToObject<Dictionary<string, object>>();
            TConverterTypeList.Load(conv, true);
            var projects = JsonConvert.DeserializeObject<List<TDataWorkProject>>(Resource(typeof(GxDipApi).Assembly, "conventionQuery"));
            var uploadMgr = Assert.IsType<TDataMgrInterface>(projects.Find(p => p.Code.Equals("query")).Interfaces.Find(i => i.Code.Equals("save")));
            Assert.IsType<GxCacnelUploadPusher>(uploadMgr.Works.Single(w => w.Code == "CALLAPI_UNIFY").Pushers.Single());
            Assert.NotNull(uploadMgr.Works.Single(w => w.Code == "CALLAPI_UNIFY_CLOUD").Pushers.SingleOrDefault());

            server.Handler = (path, body) => path == "/api/service/list"
                ? JsonConvert.SerializeObject(new { status = 200, code = 200, message = "ok", result = new[] { new { authKey = "k1", userId = "u1", token = "t1", url = "http://127.0.0.1/u", configPageUrl = "http://127.0.0.1/c", bmiCode = "b1" } } })
                : "";
            var context = ContextUtil.NewContext(uploadMgr);
            uploadMgr.RunWork("CALLAPI", context);

            var sent = JObject.Parse(server.Bodies["/api/service/list"]);
            Assert.Equal("GxDipAuth", sent.Value<string>("api_id"));
            Assert.Equal("H01", sent["data"].Value<string>("hospital_code"));
            dynamic authInfo = context["authInfo"];
            Assert.Equal("k1", (string)authInfo.authKey);
            Assert.Equal("http://127.0.0.1/c", (string)authInfo.configPageUrl);
        }
    }
}
