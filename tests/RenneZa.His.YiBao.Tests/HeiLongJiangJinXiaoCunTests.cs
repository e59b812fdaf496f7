using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Service;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The HeiLongJiang stock adapter (picked for 2306 by YBJinXiaoCunService), which passes on to
    /// the 3505 tab's sale detail query, against the API server on loopback. (Its sale upload goes
    /// through the plug-in, which Mono cannot load: see YBServiceTests.)
    /// </summary>
    [Collection("yb hosts")]
    public class HeiLongJiangJinXiaoCunTests
    {
        private const string DetailRoute = "His/RaldaVioYb/ListYbUploadPatientXiaoShouDetail";
        private readonly Host api;

        public HeiLongJiangJinXiaoCunTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        [Fact]
        public async Task ThePatientsSaleDetailIsReadAsOnePageFromTheServer()
        {
            api.Routes[DetailRoute] = Host.Ok(JsonConvert.SerializeObject(new
            {
                totalCount = 3,
                data = new object[] { new { rid = "r1", tracing_code = "T1" }, new { rid = "r2", tracing_code = (string)null } },
            }));
            int asked = api.To(DetailRoute).Count;

            var page = await YBJinXiaoCunService.New(2306).ListPatientXiaoShouDetail(new Dictionary<string, object> { ["inout_no"] = "Z9" }, 20, 2);

            // The total is the server's, not the number of rows on the page.
            Assert.Equal(3, page.Total);
            Assert.Equal(new[] { "r1", "r2" }, page.DataList.Select(r => (string)((dynamic)r).rid));
            var sent = JObject.Parse(api.To(DetailRoute).Skip(asked).Single().Body);
            Assert.Equal("Z9", sent["inout_no"].ToString());
            Assert.Equal(20, (int)sent["size"]);
            Assert.Equal(2, (int)sent["page"]);
        }
    }
}
