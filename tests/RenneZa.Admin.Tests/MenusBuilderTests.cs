using System.Linq;
using System.Threading.Tasks;
using RenneZa.Admin.Fragments.Admin;
using RenneZa.His.Models.Db;
using Xunit;

namespace RenneZa.Admin.Tests
{
    /// <summary>
    /// The menus-and-rights page as it drives its view model: a hospital's menu tree, a right
    /// given to a node by double-click, the node saved.
    /// </summary>
    [Collection("api server")]
    public class MenusBuilderTests
    {
        [Fact]
        public async Task HospitalMenuTreeLoadsAndANodeIsSavedWithTheRightPicked()
        {
            using (var server = new ApiServer())
            {
                server.On("Admin/BaseMenu/List", ApiServer.Ok("["
                    + "{\"Id\":1,\"Pid\":0,\"MenuId\":null,\"Module\":null,\"ModuleParamer\":null,\"Icon\":null,\"Name\":\"系统\",\"Right\":\"\",\"OrderNo\":1,\"IsShow\":\"1\",\"IsOnlyOne\":\"0\",\"IsNode\":\"0\"},"
                    + "{\"Id\":2,\"Pid\":1,\"MenuId\":\"M2\",\"Module\":null,\"ModuleParamer\":null,\"Icon\":null,\"Name\":\"用户\",\"Right\":\"R1\",\"OrderNo\":1,\"IsShow\":\"1\",\"IsOnlyOne\":\"0\",\"IsNode\":\"1\"}]"));
                server.On("Admin/BaseMenu/SignSeeds", ApiServer.Ok("\"2\""));
                var vm = new MenusBuilderViewModel();

                vm.HospitalCode = "H01";
                for (int i = 0; i < 100 && vm.TreeMenus == null; i++) await Task.Delay(50);
                Assert.Contains("H01", server.Bodies("Admin/BaseMenu/List").Single());
                var node = vm.TreeMenus.Single().Children.Single();
                vm.Menu = node;
                vm.SelectRight = new BaseRight { RightId = "R9" };
                vm.CommandDoubleClickRight.Execute(null);
                vm.CommandSave.Execute(null);

                Assert.True(server.WaitFor("Admin/BaseMenu/SignSeeds"));
                string saved = server.Bodies("Admin/BaseMenu/SignSeeds").Single();
                Assert.Contains("R9", saved);
                Assert.Contains("M2", saved);
                Assert.Contains("H01", saved);
            }
        }
    }
}
