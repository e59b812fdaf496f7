using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Model;
using RenneZa.Common.Network;
using RenneZa.His.Models.Db;
using RenneZa.Pacs.Models.Db;
using RenneZa.Api.V2.Pacs.Api.Auto;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.Api.V2.Tests
{
    public class ApiClientTests : IClassFixture<ApiServer>
    {
        private readonly ApiServer server;

        public ApiClientTests(ApiServer server)
        {
            this.server = server;
            // The program's server line: the ApiUrl setting, read while the client holds no line.
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
        }

        private static string Ok(string result) => "{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + result + "}";

        [Fact]
        public async Task GetByIdAndQueryReadTheRecordsBack()
        {
            server.Reply = Ok("{\"data\":{\"id\":\"15\",\"patientId\":\"42\"}}");
            var rec = await AnesthesiaRecAutoApi.Get(15);
            Assert.Equal("GET", server.Method);
            Assert.Equal("/nursing.anesthesiarec.one/15", server.Path);
            Assert.Equal("42", rec.PatientId);

            server.Reply = Ok("[{\"id\":\"1\"},{\"id\":\"2\"}]");
            var list = await AnesthesiaRecApi.List("H01", 42);
            Assert.Equal("/Api/Emr/AnesthesiaRec/List", server.Path);
            Assert.Equal("hospCode=H01&patientId=42", server.Query);
            Assert.Equal(new[] { "1", "2" }, new[] { list[0].Id, list[1].Id });
        }

        [Fact]
        public async Task InsertUpdateAndDeleteSendTheRecordOrItsKey()
        {
            server.Reply = Ok("1");
            await YbChronicDiseaseRecordAutoApi.Insert(new YbChronicDiseaseRecord { HospitalCode = "H01", Addr = "A" });
            Assert.Equal("POST", server.Method);
            Assert.Equal("/yb/chronic-disease-record", server.Path);
            Assert.Equal("A", JObject.Parse(server.Body)["Addr"].ToString());

            await YbChronicDiseaseRecordAutoApi.Update(new YbChronicDiseaseRecord { HospitalCode = "H01", Addr = "B" });
            Assert.Equal("PUT", server.Method);
            Assert.Equal("B", JObject.Parse(server.Body)["Addr"].ToString());

            await YbChronicDiseaseRecordAutoApi.Delete("P1", "310", "M01", "H01", "1");
            Assert.Equal("DELETE", server.Method);
            Assert.Equal("psnNo=P1&insuType=310&opspDiseCode=M01&hospitalCode=H01&ylType=1", server.Query);
        }

        [Fact]
        public async Task PagedListSendsThePageAndReadsTotalAndRows()
        {
            server.Reply = Ok("{\"totalCount\":35,\"list\":[{\"HospitalCode\":\"H01\"}]}");
            var page = await YbChronicDiseaseRecordApi.List(new Dictionary<string, object> { { "insuType", "310" } }, 20, 2);
            Assert.Equal("/YbChronicDiseaseRecord/List", server.Path);
            Assert.Equal("{\"insuType\":\"310\",\"size\":20,\"page\":2}", server.Body);
            Assert.Equal(35, page.Total);
            Assert.Equal("H01", page.DataList[0].HospitalCode);
        }

        [Fact]
        public async Task DocContentUpdateAndDeleteGoToTheirOwnRoutes()
        {
            server.Reply = Ok("1");
            await DocContentAutoApi.Update(new DocContent());
            Assert.Equal(("PUT", "/api/v2/DocContent/Update"), (server.Method, server.Path));
            await DocContentAutoApi.Delete(42, 7);
            Assert.Equal(("DELETE", "/api/v2/DocContent/Delete"), (server.Method, server.Path));
            Assert.Equal("patientId=42&docId=7", server.Query);
        }

        [Fact]
        public async Task SysParamUpdateAndGetGoToTheirOwnRoutes()
        {
            server.Reply = Ok("1");
            await DictSysParamInfoAutoApi.Update(new DictSysParamInfo());
            Assert.Equal(("PUT", "/api/v2/DictSysParamInfo/Update"), (server.Method, server.Path));

            server.Reply = Ok("{\"data\":{}}");
            await DictSysParamInfoAutoApi.Get(5);
            Assert.Equal(("GET", "/api/v2/DictSysParamInfo/Get/5"), (server.Method, server.Path));
        }

        [Fact]
        public async Task UnloggedUsersAreAskedForByOrganCode()
        {
            server.Reply = Ok("[]");
            await GyDictHospitalInfoApi.getUnLoginUsers("O1");
            Assert.Equal("OrganCode=O1&PageIndex=1&sortName=CreateTime&sortOrder=asc", server.Query);
        }

        [Fact]
        public async Task TreatmentItemIsAskedForByItsTwoCodes()
        {
            server.Reply = Ok("{}");
            await GyDictZhenLiaoInfoAutoApi.Get("P1", "H01");
            Assert.EndsWith("/gyDictZhenLiaoInfo/", server.Path);
            Assert.Equal("projectCode=P1&hospitalCode=H01", server.Query);
        }

        [Fact]
        public async Task AnErrorReplyRaisesItsMessage()
        {
            server.Reply = "{\"status\":500,\"message\":\"记录不存在\"}";
            var ex = await Assert.ThrowsAsync<ServerException>(() => AnesthesiaRecAutoApi.Get(9));
            Assert.Equal("记录不存在", ex.Message);
        }
    }
}
