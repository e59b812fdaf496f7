using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Threading;
using RenneZa.Admin.Fragments.Authorization;
using Xunit;

namespace RenneZa.Admin.Tests
{
    /// <summary>
    /// The licence check after login: ShowAuthFragmentVM reads the hospital's record from the API
    /// server and decides whether the check is due, whether the program has expired, and when to
    /// look again.
    /// </summary>
    [Collection("api server")]
    public class LicenceCheckTests
    {
        private static object Field(string name) =>
            typeof(ShowAuthFragmentVM).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        private static async Task CheckWith(ApiServer server, string hospital, DateTime endDate, int beforeDays, bool enabled = true, int serverDaysAhead = 0)
        {
            // Each check names another hospital: the client refuses the same request twice within a second.
            RenneZa.His.Common.His.his.HospitalCode = hospital;
            RenneZa.His.Common.His.his.PlatformDate = DateTime.Now.AddDays(serverDaysAhead);
            server.On("V2/GyHospAuthorization/list", ApiServer.Ok("{\"totalCount\":1,\"list\":[{\"Id\":\"1\"," +
                $"\"IsauthEnable\":{enabled.ToString().ToLower()},\"EndDate\":\"{endDate:yyyy-MM-dd HH:mm:ss}\",\"BeforeDays\":{beforeDays}," +
                "\"Islocklogin\":true,\"IsShowMessage\":true,\"ShowInterval\":15,\"ShowMessage\":\"请续费\",\"LoginauthCode\":\"K-2024\"}]}"));
            var init = typeof(ShowAuthFragmentVM).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Static);
            await (Task)init.Invoke(null, null);
        }

        [Fact]
        public async Task CheckIsDueFromEndDateLessBeforeDaysAndAsksForTheCodeOnlyAfterExpiry()
        {
            using (var server = new ApiServer())
            {
                await CheckWith(server, "H01", DateTime.Now.AddDays(30), 10);
                Assert.False((bool)Field("AuthEnable"));
                Assert.Equal(TimeSpan.FromHours(1), ((DispatcherTimer)Field("AuthTimer")).Interval);
                Assert.Contains("\"hospCode\":\"H01\"", server.Bodies("V2/GyHospAuthorization/list")[0]);

                await CheckWith(server, "H02", DateTime.Now.AddDays(5), 10);
                Assert.True((bool)Field("AuthEnable"));
                Assert.False((bool)Field("MustShow"));
                Assert.Equal(TimeSpan.FromMinutes(15), ((DispatcherTimer)Field("AuthTimer")).Interval);

                await CheckWith(server, "H03", DateTime.Now.AddDays(-1), 10);
                Assert.True((bool)Field("AuthEnable"));
                Assert.True((bool)Field("MustShow"));

                await CheckWith(server, "H04", DateTime.Now.AddDays(-1), 10, enabled: false);
                Assert.False((bool)Field("AuthEnable"));
            }
        }

        [Fact]
        public async Task ExpiryIsJudgedByTheServersClock_APcClockSetBackDoesNotPassIt()
        {
            using (var server = new ApiServer())
            {
                // ended 5 days ago by the server's clock, the PC 10 days behind it
                await CheckWith(server, "H06", DateTime.Now.AddDays(5), 10, serverDaysAhead: 10);
                Assert.True((bool)Field("MustShow"));
            }
        }

        [Fact]
        public async Task ExpiredDialogAcceptsOnlyTheRecordsAuthCode()
        {
            using (var server = new ApiServer())
            {
                await CheckWith(server, "H05", DateTime.Now.AddDays(-1), 10);
                var vm = new ShowAuthFragmentVM { IsNeedAuth = true, LoginAuthCode = "guess" };
                Assert.False(vm.Validate());
                vm.LoginAuthCode = "K-2024";
                Assert.True(vm.Validate());
                Assert.True(new ShowAuthFragmentVM { IsNeedAuth = false }.Validate());
            }
        }
    }
}
