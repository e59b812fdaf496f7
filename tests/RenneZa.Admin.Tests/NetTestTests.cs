using System.Reflection;
using System.Threading;
using RenneZa.Admin.Fragments;
using Xunit;

namespace RenneZa.Admin.Tests
{
    /// <summary>The network test: ten pings of the server line, then ten timed calls of its API.</summary>
    [Collection("api server")]
    public class NetTestTests
    {
        [Fact]
        public void PingsTheServerLineAndTimesTheApiReportingFailedCalls()
        {
            using (var server = new ApiServer())
            {
                server.On("base/appPub/signal", ApiServer.Ok("\"ok\""));
                var vm = new NetUtilsViewModel();
                typeof(NetUtilsViewModel).GetMethod("NetTest", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);
                for (int i = 0; i < 200 && (vm.NetTestResult ?? "").Split('\n').Length < 22; i++) Thread.Sleep(50);

                string[] lines = vm.NetTestResult.Replace("\r", "").Split('\n');
                Assert.StartsWith("服务器[", vm.Title);
                Assert.Matches("^服务器主机ping1：[0-9.]+ms$", lines[0]);
                Assert.Matches("^服务器主机ping10：[0-9.]+ms$", lines[9]);
                Assert.Equal("服务器提供的接口ping11：出错", lines[11]);
                Assert.Equal("服务器提供的接口ping20：出错", lines[20]);
                Assert.True(server.WaitFor("api/v1/about/uptime", 10));
            }
        }
    }
}
