using System.Reflection;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Dip.Fragments;
using Xunit;

namespace RenneZa.Admin.Tests
{
    /// <summary>
    /// DIP grouping through the API server: a patient's analysis and the recommended groups read
    /// back by the group detail, and the hospital's DIP settings. (The detail's colours and
    /// progress bar need WPF, so the analysis is read here as the detail reads it.)
    /// </summary>
    [Collection("api server")]
    public class DipTests
    {
        [Fact]
        public async Task AnalysisAndRecommendedGroupsAreReadBackMarkingTheCurrentGroup()
        {
            RenneZa.His.Common.His.his.HospitalCode = "H01";
            using (var server = new ApiServer())
            {
                server.On("His/RenneZa.Api.DipGroupApi.GetConfig", ApiServer.Ok("{\"list\":{\"EnableSign\":1}}"));
                server.On("His/RenneZa.Api.DipGroupApi.Analyze", ApiServer.Ok("{\"list\":{\"DipResult\":{\"GroupId\":\"G1\",\"GroupName\":\"阑尾炎\",\"Ratio\":1.25}}}"));
                server.On("His/RenneZa.Api.DipGroupApi.Recommend", ApiServer.Ok("{\"list\":[{\"GroupId\":\"G1\",\"GroupType\":\"S\",\"Ratio\":1.25,\"RatioType\":\"2\",\"ProfitLoss\":-200},{\"GroupId\":\"G2\"}]}"));
                PatientDipGroupFgmVM.DIP_CONFIG = null;
                var vm = new PatientDipGroupFgmVM { HospCode = "H01", RegisterId = "Z100", RecommendDiagCode = "K35.800" };
                await vm.Init();
                Assert.True(vm.IsDipGroupEnable);

                vm.GroupResult = (await DipGroupApi.Analyze("H01", "Z100")).DipResult;
                await vm.SearchGroups();

                Assert.Contains("\"registerId\":\"Z100\"", server.Bodies("His/RenneZa.Api.DipGroupApi.Analyze")[0]);
                Assert.Equal("阑尾炎", vm.GroupResult.GroupName);
                Assert.Contains("\"diagnosisPrefix\":\"K35.8\"", server.Bodies("His/RenneZa.Api.DipGroupApi.Recommend")[0]);
                Assert.Equal(new bool?[] { true, false }, vm.RecommendGroups.ConvertAll(g => g.IsCurrentMatch));
                var first = vm.RecommendGroups[0];
                Assert.Equal(new[] { "外科", "125.00%", "低费", "Red" }, new[] { first.GroupTypeText, first.RatioText, first.RatioTypeText, first.ProfitLossColor });
            }
        }

        [Fact]
        public async Task HospitalSettingsLoadTheAreasVersionsAndSaveForTheGroupingScreens()
        {
            RenneZa.His.Common.His.his.HospitalCode = "H02";
            using (var server = new ApiServer())
            {
                server.On("His/RenneZa.Api.DipGroupApi.GetConfig", ApiServer.Ok("{\"list\":{\"AreaCode\":\"4401\",\"DipVersion\":\"V2\",\"HospitalFactor\":1.1}}"));
                server.On("His/RenneZa.Api.DipGroupApi.GetVersions", ApiServer.Ok("{\"list\":[\"V1\",\"V2\"]}"));
                server.On("His/RenneZa.Api.DipGroupApi.SaveConfig", ApiServer.Ok("{\"list\":{}}"));
                var vm = new HospitalDipConfigFgmVM();
                await vm.Init();
                Assert.True(vm.IsDipEnabled);
                Assert.Equal(new[] { "V1", "V2" }, vm.VersionList);
                Assert.Equal(1.1m, vm.HospitalFactor);
                Assert.Contains("areaCode=4401", server.Queries[server.Requests.FindIndex(r => r.Key.EndsWith("GetVersions"))]);

                vm.DipVersion = "V1";
                typeof(HospitalDipConfigFgmVM).GetMethod("OnSaveCommand", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, new object[] { null });
                Assert.True(server.WaitFor("His/RenneZa.Api.DipGroupApi.SaveConfig"));
                string saved = server.Bodies("His/RenneZa.Api.DipGroupApi.SaveConfig")[0];
                Assert.Contains("4401", saved);
                Assert.Contains("V1", saved);
                for (int i = 0; i < 100 && PatientDipGroupFgmVM.DIP_CONFIG?.DipVersion != "V1"; i++) await Task.Delay(50);
                Assert.Equal("H02", PatientDipGroupFgmVM.DIP_CONFIG.HospitalCode);
            }
        }
    }
}
