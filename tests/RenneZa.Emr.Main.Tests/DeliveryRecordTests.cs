using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Renneza.Service.Client.Network;
using RenneZa.Common.Model;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Model;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>The delivery record page's newborn tab, read from the API server on loopback.</summary>
    public class DeliveryRecordTests
    {
        [Fact]
        public async Task OpeningTheNewbornTabListsTheDeliverysSavedNewborns()
        {
            var listener = new HttpListener();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            string path = null, request = null;
            var served = Task.Run(async () =>
            {
                var ctx = await listener.GetContextAsync();
                path = ctx.Request.Url.AbsolutePath;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    request = ctx.Request.Url.Query + reader.ReadToEnd();
                var bytes = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":[{\"Uuid\":\"B1\",\"BirthNo\":1}]}");
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            });
            try
            {
                AppConfig.Config.ApiUrl = url;
                NetUtils.SetApiUrl("");
                var vm = new WomanChildBirthFragmentVM { ChildBirth = new WomanChildBirth { Uuid = "D1" } };

                vm.TabIndex = 1;
                for (int i = 0; i < 100 && !vm.BabyLoaded; i++) await Task.Delay(50);

                Assert.Equal("/mif/EmrWomanChildBirth/QueryBaby", path);
                Assert.Contains("D1", request);
                WomanChildBaby baby = vm.BabyDatas.Single();
                Assert.Equal(1, baby.BirthNo);
                Assert.True(baby.HaveSaved);
            }
            finally
            {
                listener.Close();
            }
        }
    }
}
