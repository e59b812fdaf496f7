using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model;
using RenneZa.DocView.Api.Tests;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;
using RenneZa.His.WeiHu.Dialogs.YiZhuZiDian;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.His.WeiHu.Tests
{
    public class ServerFixture : IDisposable
    {
        public DocServer Server { get; } = new DocServer();
        public void Dispose() => Server.Dispose();
    }

    /// <summary>Keeps what the view models report instead of showing it.</summary>
    public class Notes : IMessager
    {
        public readonly List<string> All = new List<string>();
        public void Send(string message, IconType type = IconType.None) => All.Add(message);
        public void Info(string message) => All.Add(message);
        public void Success(string message) => All.Add(message);
        public void Warning(string message) => All.Add(message);
        public void Error(string message) => All.Add(message);
    }

    // One class: the API address is process-wide. The list pages (ListViewModel, fragments) hold
    // WPF types, which Mono lacks; these tests go through the dialogs' view models.
    public class WeiHuTests : IClassFixture<ServerFixture>
    {
        private readonly DocServer server;

        public WeiHuTests(ServerFixture fixture)
        {
            server = fixture.Server;
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
            server.Requests.Clear();
        }

        [Fact]
        public async Task Role_IsAddedThenEdited_ThroughTheDialogModel()
        {
            server.Answer = (r, b) => r == "POST /api/his/role/saveRole" ? DocServer.Ok("{\"RoleId\":41}") : null;
            var notes = new Notes();
            var vm = new AddOrModifyJueSeViewModule { Messager = notes, RoleData = new BaseRole { RoleKind = 1 } };

            // A role without a name is refused before anything is sent.
            Assert.False(await vm.SaveDataAsync());
            Assert.Empty(server.Requests);

            // Add: the role goes as JSON with its spelling code and takes the id the server gives.
            vm.RoleData.RoleName = "护士";
            Assert.True(await vm.SaveDataAsync());
            var added = JObject.Parse(server.Bodies["POST /api/his/role/saveRole"]);
            Assert.Equal("护士", (string)added["RoleName"]);
            Assert.Equal("HS", (string)added["PyCode"]);
            Assert.Equal(41, vm.RoleData.RoleId);

            // Edit: the same record goes back with its id; a failing server leaves the dialog open.
            vm.RoleData.RoleName = "病区护士";
            Assert.True(await vm.SaveDataAsync());
            Assert.Equal(41, (long)JObject.Parse(server.Bodies["POST /api/his/role/saveRole"])["RoleId"]);
            server.Answer = (r, b) => null;
            vm.RoleData.RoleName = "科护士";
            Assert.False(await vm.SaveDataAsync());
            Assert.StartsWith("保存数据时发生异常", notes.All.Last());
        }

        [Fact]
        public async Task OrderFrequency_Edit_NeedsOneTimeForEachExecution()
        {
            server.Answer = (r, b) => r == "POST /Paragraph/UpdateFrequencyDict" ? DocServer.Ok("null") : null;
            var notes = new Notes();
            var row = new GyDictFrequency { ItemCode = "tid", ItemName = "每日三次", SpaceUnit = "2", PsSpace = 2, PlTimes = 3 };
            var vm = new AddOrModifyYiZhuPinLvVM { Messager = notes };
            vm.InitData(row);
            vm.ShortCode = "TID";
            vm.UseFlag = "1";

            foreach (var times in new[] { "8,12", "8,,18" })
            {
                vm.PerformDate = times;
                Assert.False(await vm.SaveData());
            }
            Assert.Empty(server.Requests);
            Assert.Contains("执行日期长度与执行次数不符,请检查后再试！", notes.All);

            // Only code, scope and times are sent; the row takes them after the answer.
            vm.PerformDate = "8,12,18";
            Assert.True(await vm.SaveData());
            Assert.Equal("frequencyCode=tid&jcCode=TID&mzZyFlag=1&performDate=8%2C12%2C18", server.Bodies["POST /Paragraph/UpdateFrequencyDict"]);
            Assert.Equal("TID", row.JcCode);
            Assert.Equal(1, row.MzZyFlag);
            Assert.Equal("8,12,18", row.PerformDate);
        }

        [Fact]
        public async Task CostTypeDict_KeepsEachThirdPartyCodeOnceWithItsFirstName()
        {
            server.Answer = (r, b) => r.StartsWith("GET /Api/His/ThirdFylxDz/List") ? DocServer.Ok(
                "[{\"DssFylxbm\":\"01\",\"DssName\":\"西药费\"},{\"DssFylxbm\":\"01\",\"DssName\":\"西药\"},"
                + "{\"DssFylxbm\":\"\",\"DssName\":\"无\"},{\"DssFylxbm\":\"04\",\"DssName\":\"诊疗费\"}]") : null;
            var vm = new RenneZa.His.WeiHu.Fragments.CostTypeDictMgrFgmVM();
            vm.Init();
            for (int i = 0; i < 100 && vm.ThirdDictMap.Count == 0; i++) await Task.Delay(50);
            Assert.Equal(new Dictionary<string, string> { { "01", "西药费" }, { "04", "诊疗费" } }, vm.ThirdDictMap);
        }
    }
}
