using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Interface.IDRS.Api;
using RenneZa.ThirdParty.Interface.IDRS.Fragments;
using Xunit;

namespace RenneZa.ThirdParty.Interface.Tests
{
    // The IDRS list pages' view models hold a WPF Fragment (Mono has none); the dictionary page's
    // model and the platform calls the pages make run here.
    [Collection("loopback")]
    public class IdrsDictTests
    {
        private readonly LoopbackServer server;

        public IdrsDictTests(ServerFixture fixture)
        {
            server = fixture.Server;
            RenneZa.Common.Model.AppConfig.Config.ApiUrl = server.Url;
            Renneza.Service.Client.Network.NetUtils.SetApiUrl("");
            RenneZa.His.Common.His.his.HospitalCode = "H01";
        }

        private static string Api(object result) =>
            JsonConvert.SerializeObject(new { status = 200, code = 200, message = "ok", result });

        [Fact]
        public async Task HisItemsAreListedByDictionaryTypeAndTheChosenThirdPartyCodeIsSaved()
        {
            server.Handler = (path, body) => path == "/query/third_idrs_dict_mapping_list"
                ? Api(new[] { new { hisCode = "1", hisName = "男", code = "", name = "" } }) : Api(null);
            var vm = new IdrsDictMgrFgmVM();

            // A type with no hospital dictionary shows an empty list without asking the server.
            vm.ThirdType = "0105";
            Assert.Empty(vm.ItemList);
            Assert.False(server.Queries.ContainsKey("/query/third_idrs_dict_mapping_list"));

            vm.ThirdType = "0102";
            for (int i = 0; i < 100 && (vm.ItemList == null || vm.ItemList.Count == 0); i++) await Task.Delay(50);
            Assert.Equal("?HisDictId=IdrsDictApi.XBDM", server.Queries["/query/third_idrs_dict_mapping_list"]);

            vm.SelectedItem = vm.ItemList[0];
            vm.DictCode = "1";
            vm.DictName = "男性";
            vm.SaveCommand.Execute(null);
            string saved = null;
            for (int i = 0; i < 100 && !server.Bodies.TryGetValue("/api/v2/His_Api/ThirdIdrsDictMapping", out saved); i++) await Task.Delay(50);
            Assert.Contains("IdrsDictApi.XBDM", saved);
            Assert.Contains("0102", saved);
            Assert.Contains("男性", saved);
        }

        [Fact]
        public void ADepartmentOrUserIsDeletedOnThePlatformByTheUrlParameters()
        {
            server.Handler = (path, body) =>
                path == "/IdrsSystemConfig/FindByHospitalCode/H01" ? Api(new { Postprocess_url_custom_header = server.Url + "/idrs", Hospital_code = "ORG1", Hospital_name = "一院", Outp_standardid = "S1", Outpobs_standardid = "", Adm_standardid = "S3", Firco_standardid = "", Daico_standardid = "", Dis_standardid = "", Death_standardid = "" })
                : path == "/idrs/base/dept/" ? "{\"result\":true,\"desc\":\"ok\"}"
                : "{\"result\":false,\"desc\":\"拒收\"}";
            var api = new IDRSApi();
            api.Init().GetAwaiter().GetResult();

            api.CallDeleteService(IDRSServiceId.base_dept, "DEPT_ID=D1");

            Assert.Equal("?DEPT_ID=D1", server.Queries["/idrs/base/dept/"]);
            Assert.Throws<IDRSException>(() => api.CallDeleteService(IDRSServiceId.base_user, "id=1"));
        }
    }
}
