using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Interface.MedicalCommunity;
using Xunit;

namespace RenneZa.ThirdParty.Interface.Tests
{
    // MCService.New builds only the WeiNing plug (it posts through the platform's native library) or
    // the AI plug (it reads the local cache and posts to the audit server), and neither keeps or
    // reads the prescription list it is handed, so the service is given a plug that keeps it.
    [Collection("loopback")]
    public class MCServiceTests
    {
        private readonly LoopbackServer server;

        public MCServiceTests(ServerFixture fixture)
        {
            server = fixture.Server;
            RenneZa.Common.Model.AppConfig.Config.ApiUrl = server.Url;
            Renneza.Service.Client.Network.NetUtils.SetApiUrl("");
            RenneZa.His.Common.His.his.HospitalCode = "H01";
        }

        private class HandedPlug : MCBase
        {
            public dynamic Handed;
            public override void Init() { }
            public override bool PostPrescription(dynamic patient, dynamic dictData, int buzType) { Handed = dictData["prescriptionList"]; return true; }
        }

        [Fact]
        public async Task PrescriptionDetailsAreAskedPerIdAndHandedOn()
        {
            var asked = new ConcurrentQueue<string>();
            server.Handler = (path, body) =>
            {
                asked.Enqueue(path + server.Queries[path]);
                string id = server.Queries[path].Contains("xmlCode=P1") ? "P1" : "P2";
                return JsonConvert.SerializeObject(new { status = 200, code = 200, message = "ok", result = new[] { new { xh = id } } });
            };
            var plug = new HandedPlug();
            var service = (MCService)Activator.CreateInstance(typeof(MCService), true);
            typeof(MCService).GetField("Interface", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, plug);

            var data = new Dictionary<string, dynamic> { { "prescriptionIdList", new List<string> { "P1", "P2" } } };
            Assert.True(await service.PostPrescription(new { }, data, 0));

            const string route = "/ClinicOrder1/api/xmlResult/getServerXmlDataBaseInfo";
            Assert.Equal(new[] { route + "?xmlCode=P1&hospitalCode=H01", route + "?xmlCode=P2&hospitalCode=H01" }, asked.ToArray());
            Assert.Equal(2, plug.Handed.Count);
            Assert.Equal("P1", plug.Handed[0].xh);
            Assert.Equal("P2", plug.Handed[1].xh);
        }
    }
}
