using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Util;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The Guizhou plug-in's (5206) disease-type download, which the discharge asks for, against a
    /// listener on loopback standing for the insurance centre.
    /// </summary>
    [Collection("yb hosts")]
    public class GzOrgDiseaseTypeTests
    {
        private const string SignIn = "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN3\\\"}}\"}";

        private readonly Host api;

        public GzOrgDiseaseTypeTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        private GzOrgYbPlug SignedInPlug(Host centre)
        {
            api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
            {
                new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                      YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100", YbParams8 = "", YbParams9 = "key9" },
            }));
            YBCommUtil.hospitalUseYB = null;
            centre.Answer = r => SignIn;
            var plug = new GzOrgYbPlug();
            Assert.True(plug.Init(new YBContext()));
            return plug;
        }

        [Fact]
        public void TheDownloadSendsTheModificationTimeAndReadsEachDiseaseOrNone()
        {
            using (var centre = new Host())
            {
                var plug = SignedInPlug(centre);
                var output = new object[]
                {
                    new { dise_no = "M001", dise_name = "高血压", dise_type = "1", insutype = "310", insu_admdvs = "520100" },
                    new { dise_no = "M002", dise_name = "糖尿病", dise_type = "1", insutype = "390", insu_admdvs = "520200" },
                };
                centre.Answer = r => JsonConvert.SerializeObject(new
                {
                    respinfo = "000", transcode = "0000", msgid = "m2", sign_string = "",
                    output = JsonConvert.SerializeObject(new { output })
                });

                List<YbDiseaseType> list = plug.DiseaseTypeDownload(new Dictionary<string, object> { ["mtime"] = "2000-01-01 00:00:00" });

                var sent = JObject.Parse(centre.Requests.Last().Body);
                Assert.Equal("F01_Zxbzxx", sent["infno"].ToString());
                Assert.Equal("2000-01-01 00:00:00", sent["input"]["input"]["mtime"].ToString());
                Assert.Equal("SN3", sent["sign_no"].ToString());
                Assert.Equal(new[] { "M001", "M002" }, list.Select(d => d.DiseNo));
                Assert.Equal("糖尿病", list[1].DiseName);
                Assert.Equal("520200", list[1].InsuAdmdvs);

                // A reply without diseases gives an empty list, not null.
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m3\",\"sign_string\":\"\",\"output\":\"{}\"}";
                Assert.Empty(plug.DiseaseTypeDownload(new Dictionary<string, object> { ["mtime"] = "2000-01-01 00:00:00" }));
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void ARefusedDownloadComesBackAsTheCentresError()
        {
            using (var centre = new Host())
            {
                var plug = SignedInPlug(centre);
                centre.Answer = r => "{\"respinfo\":\"999\",\"transcode\":\"0000\",\"msgid\":\"m4\",\"sign_string\":\"\",\"exp_content\":\"病种目录不可用\"}";

                var ex = Assert.ThrowsAny<YBException>(() => plug.DiseaseTypeDownload(new Dictionary<string, object> { ["mtime"] = "2000-01-01 00:00:00" }));
                Assert.Contains("病种目录不可用", ex.Message);
                YBCommUtil.hospitalUseYB = null;
            }
        }
    }
}
