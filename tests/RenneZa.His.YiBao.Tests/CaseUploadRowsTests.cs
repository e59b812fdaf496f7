using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The rows the Guizhou case upload page lists (RenneZaApiCaller.post, read by the page's LoadData):
    /// the page reads a row by member and by key, and its Meta by key.
    /// </summary>
    [Collection("yb hosts")]
    public class CaseUploadRowsTests
    {
        private readonly Host api;

        public CaseUploadRowsTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        [Fact]
        public void ALoadedRowIsReadByMemberAndByKeyAndItsMetaByKey()
        {
            api.Routes["upload/cost/findByPage2"] = Host.Ok("[{\"PatientId\":5,\"Meta\":{\"TotalAmount\":1000,\"CoveredExpenses\":700,\"OutOfPocketExpenses\":200}}]");
            var post = typeof(YBContext).Assembly.GetType("RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case.RenneZaApiCaller")
                .GetMethod("post").MakeGenericMethod(typeof(object));
            var read = new TaskCompletionSource<string>();
            Func<List<object>, Task> callback = rows =>
            {
                try
                {
                    // As LoadData writes a cost row's personal account amount.
                    dynamic row = rows[0], meta = row.Meta;
                    row["GFGKZF"] = meta["TotalAmount"] - meta["CoveredExpenses"] - meta["OutOfPocketExpenses"];
                    read.SetResult(row.PatientId + "/" + row["GFGKZF"]);
                }
                catch (Exception ex) { read.SetException(ex); }
                return Task.CompletedTask;
            };

            post.Invoke(null, new object[] { "/copy/his/plug/jianhuguan/compute/upload/cost/findByPage2", new Dictionary<string, object>(), callback, 0 });

            Assert.True(read.Task.Wait(5000));
            Assert.Equal("5/100", read.Task.Result);
        }
    }
}
