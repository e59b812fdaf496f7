using System;
using System.Threading;
using RenneZa.Common.Model;
using RenneZa.DB.SQLite;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.Main.Windows;
using Renneza.Service.Client.Network;
using Renneza.Service.Client.Tests;
using Xunit;

namespace RenneZa.Main.Tests
{
    using His = RenneZa.His.Common.His;

    public class ServerFixture : IDisposable
    {
        public LoopbackServer Server { get; } = new LoopbackServer();

        public ServerFixture()
        {
            // The login window's settings store: the local SQLite config table.
            HisConfiguration.InitializeConfig("main-tests");
        }

        public void Dispose() => Server.Dispose();
    }

    // One class: the view model's settings store, local cache and server line are process-wide.
    // The windows themselves (LoginWindow, LoginWaiting, MainWindow, TreeMenu) and NavMenu, which
    // holds an ImageSource, need WPF, which Mono lacks; these tests go through the login view model.
    public class LoginTests : IClassFixture<ServerFixture>
    {
        private readonly LoopbackServer server;

        public LoginTests(ServerFixture fixture)
        {
            server = fixture.Server;
            // The API address is a setting; here it points at the listener on this machine.
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
        }

        private static string Ok(string result) => "{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + result + "}";

        private static bool WaitUntil(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
            return done();
        }

        [Fact]
        public void HospitalLine_IsAskedOfTheServerOnce_ServerErrorLeavesItBlank()
        {
            HisConfiguration.SetConfig(CacheConstant.PointOrgCode, "");
            server.Reply(Ok("{\"HisMasterDB\":{\"HospitalName\":\"First Hospital\",\"PointOrgCode\":\"P01\"}}"));
            var vm = new LoginViewModel();

            vm.SetHospitalLoginInfo("H01");

            Assert.True(WaitUntil(() => vm.HospitalLoginInfo == "医院:First Hospital,点位:P01"));
            Assert.Equal("GET", server.Method);
            Assert.Equal("/Gy_Param_Input_Hospital_Get", server.Path);
            Assert.Equal("HospitalCode=H01", server.Query);
            Assert.Equal("P01", HisConfiguration.GetConfig(CacheConstant.PointOrgCode, ""));

            // With the point code kept, the saved hospital name is shown and the server is not asked.
            HisConfiguration.SetConfig(CacheConstant.HospitalName, "Saved Name");
            server.Path = null;
            vm.SetHospitalLoginInfo("H01");
            Assert.Equal("医院:Saved Name,点位:P01", vm.HospitalLoginInfo);
            Assert.Null(server.Path);

            // A failing server is only logged: the line is cleared and nothing is kept.
            HisConfiguration.SetConfig(CacheConstant.PointOrgCode, "");
            server.Reply("busy", 500);
            vm.SetHospitalLoginInfo("H02");
            Assert.True(WaitUntil(() => vm.HospitalLoginInfo == ""));
            Assert.Equal("", HisConfiguration.GetConfig(CacheConstant.PointOrgCode, ""));
        }

        [Fact]
        public void UserLine_IsReadFromTheLocalUserTable()
        {
            string table = HisLocalCacheUtil.Doctor_Info;
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + table);
            LocalDbCacheHelper.ExecutSql("CREATE TABLE " + table + " (Doctor_Code TEXT, Doctor_Name TEXT, Department_Code TEXT, bopen INTEGER)");
            LocalDbCacheHelper.ExecutSql("INSERT INTO " + table + " VALUES ('H01007', 'Zhang', 'D01', 1), ('H01008', 'Li', 'D01', 0)");
            var vm = new LoginViewModel();
            vm.Model.AccountText = "typed";

            vm.SetUserLoginInfo("H01", "H01007");
            Assert.Equal("欢迎您,Zhang,科室:D01", vm.UserLoginInfo);

            // A closed user counts as unknown: the typed operator is shown.
            vm.SetUserLoginInfo("H01", "H01008");
            Assert.Equal("操作员：typed", vm.UserLoginInfo);
        }

        [Fact]
        public void SettingsStore_KeepsTheLastAccount_ButNeverTheAdministrator()
        {
            new SettingModel { Account = "H01007", AccountText = "Zhang" }.Save();
            Assert.Equal("H01007", HisConfiguration.GetConfig(CacheConstant.LoginAccount, ""));
            Assert.Equal("Zhang", HisConfiguration.GetConfig(CacheConstant.LoginUserName, ""));

            new SettingModel { AccountText = SysConstant.AdminUser, Account = SysConstant.AdminUser }.Save();
            Assert.Equal("H01007", HisConfiguration.GetConfig(CacheConstant.LoginAccount, ""));
        }

        [Fact]
        public void LoginForm_NeedsALetterOrDigitAccountAndAPassword()
        {
            var vm = new LoginViewModel();
            vm.Model.OrganCode = "H01";
            vm.Model.AccountText = "Zhang";
            vm.Model.Account = "H01-007";
            vm.Model.Password = "pw";
            Assert.False(vm.Validate());

            vm.Model.Account = "H01007";
            Assert.True(vm.Validate());
            vm.Model.Password = "";
            Assert.False(vm.Validate());
        }

        [Fact]
        public void LoginForm_TheAdministratorLogsInUnderTheTypedName()
        {
            var vm = new LoginViewModel();
            vm.Model.AccountText = SysConstant.AdminUser;
            vm.Model.Account = "H01" + SysConstant.AdminUser;
            vm.Model.Password = "pw";

            Assert.True(vm.Validate());
            Assert.Equal(SysConstant.AdminUser, vm.Model.Account);
        }

        [Fact]
        public void OrganLine_ShowsTheInstitutionCodeOnlyToMaintenance()
        {
            His.his.HospitalName = "First Hospital";
            His.his.HospitalCode = "H01";
            His.his.YBHospitalCode = "Y9";
            try
            {
                Assert.Equal("First Hospital (医保编码：Y9)", MainViewModel.GetHospitalName());
                His.IsWeiHuOrg = true;
                Assert.Equal("First Hospital (机构号：H01,医保编码：Y9)", MainViewModel.GetHospitalName());
                His.his.YBHospitalCode = "";
                Assert.Equal("First Hospital (机构号：H01)", MainViewModel.GetHospitalName());
            }
            finally
            {
                His.IsWeiHuOrg = false;
            }
        }
    }
}
