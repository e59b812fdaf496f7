using System;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Model;
using RenneZa.Emr.Main.Dao;
using RenneZa.His.YiJi.Fragments.LIS;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.Lis.Tests
{
    // 013's report viewer: the lab tab (LisViewerFragment) that LisPacsViewerFragment opens for a
    // row of its report list (LisPacsViewerVM itself holds its page, which Mono cannot load).
    public class YiJiViewerTests : IDisposable
    {
        private readonly LoopbackServer server = new LoopbackServer();

        public YiJiViewerTests()
        {
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
            RenneZa.His.Common.His.his.HospitalCode = "H01";
        }

        public void Dispose() => server.Dispose();

        [Fact]
        public async Task LabRowOfTheReportList_LoadsItsResultsByCheckNumberAndType()
        {
            server.Handler = (path, query, body) =>
                path.EndsWith("/listPatientCheck") ? LoopbackServer.Ok("[{\"CHECK_TYPE\":\"Lab\",\"CHECK_NO\":\"J1\",\"ITEM_NAME\":\"血常规\"}]")
                : path.EndsWith("/getCheckResultList") ? LoopbackServer.Ok("[{\"ItemName\":\"WBC\",\"Result\":\"5.1\"}]")
                : LoopbackServer.Ok("null");

            // The rows as the viewer's list receives them.
            var rows = await LisPacsRisDao.ListPatientCheck("P1", 1, "Jy");
            var viewer = new LisViewerVM();
            viewer.Init(rows[0]);
            for (int i = 0; i < 100 && viewer.CheckResultList == null; i++) await Task.Delay(50);

            Assert.Equal("WBC", viewer.CheckResultList.Single().ItemName);
            Assert.Contains(server.Requests, r => r.Contains("/getCheckResultList checkNo=J1&checkType=Lab"));
        }
    }
}
