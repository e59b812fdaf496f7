using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Model;
using RenneZa.DB.SQLite;
using RenneZa.DocView.Api.Cache;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.DocView.Api.Tests
{
    public class ServerFixture : IDisposable
    {
        public DocServer Server { get; } = new DocServer();
        public void Dispose() => Server.Dispose();
    }

    // One class: the factory registry, the API address and the offline flag are process-wide.
    public class DocApiTests : IClassFixture<ServerFixture>
    {
        private readonly DocServer server;
        // The gzipped (Base64) files the server holds, by file id.
        private readonly Dictionary<string, string> files = new Dictionary<string, string>();
        private int uploads;

        public DocApiTests(ServerFixture fixture)
        {
            server = fixture.Server;
            // The document servers are registered at the listener on this machine; the main
            // API address points there too.
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");

            HisLocalCacheUtil.IsOutLineRuning = false;
            server.Answer = FileServer;
        }

        private string FileServer(string request, string body)
        {
            if (request.StartsWith("POST /api/doc/file/upload"))
            {
                // multipart: the "File" part holds the compressed text, "secondPath" the folder.
                var part = Regex.Match(body, "name=\"?File\"?;.*?\\r\\n\\r\\n(.*?)\\r\\n--", RegexOptions.Singleline);
                string id = "f" + (++uploads);
                files[id] = part.Groups[1].Value;

                return DocServer.Ok("{\"FileId\":\"" + id + "\"}");
            }
            if (request.StartsWith("GET /api/doc/file/"))
            {
                string id = request.Substring("GET /api/doc/file/".Length);
                return DocServer.Ok("\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes(files[id])) + "\"");
            }
            return null;
        }

        private WdDocViewApiFactory Register(string module)
        {
            DocApiCommon.RegisterDocApiUrl(module, server.Url, server.Url);
            return WdDocViewApiFactory.Get(module);
        }

        [Fact]
        public async Task DocumentFromTemplate_IsUploadedGzipped_ThenPostedWithItsFileId()
        {
            var api = Register("doc-online");
            files["t1"] = GzipUtils.CompressString("<doc>template</doc>");
            var serve = server.Answer;
            server.Answer = (r, b) => r == "GET /dict-doc-tmpl-content/5"
                ? DocServer.Ok("{\"Id\":5,\"PaperCode\":\"A4\",\"IsZip\":true,\"FileId\":\"t1\"}")
                : r == "POST /docs" ? DocServer.Ok("\"9\"") : serve(r, b);

            // The template's zipped body is fetched by its file id.
            var tmpl = await api.DictDocTmplContentApi.Get(5L);
            Assert.Equal("<doc>template</doc>", tmpl.Content);

            var record = new Dictionary<string, object> { ["docId"] = 7, ["content"] = tmpl.Content, ["createUserId"] = 12 };
            Assert.Equal("9", await api.DocInfoApi.Add(record));

            string upload = server.Requests.Single(r => r.StartsWith("POST /api/doc/file/upload"));
            Assert.Matches("(?s)name=\"?secondPath\"?.*?\\r\\n\\r\\n12\\r\\n", server.Bodies[upload]);

            Assert.Equal("<doc>template</doc>", GzipUtils.DecompressString(files["f1"], "UTF-8"));
            var posted = JObject.Parse(server.Bodies["POST /docs"]);
            Assert.Equal(DocFileApi.EmptyBase64String, (string)posted["content"]);
            Assert.Equal(1, (int)posted["isZip"]);
            Assert.Equal("f1", (string)posted["fileId"]);
            Assert.Equal(7, (int)posted["docId"]);

            // Read back: the stored file gives the text again.
            Assert.Equal("<doc>template</doc>", await api.DocFileApi.DownloadDocFile("f1"));

            // A failed upload posts nothing.
            server.Requests.Clear();
            server.Answer = (r, b) => null;
            await Assert.ThrowsAnyAsync<Exception>(() => api.DocInfoApi.Add(new Dictionary<string, object> { ["content"] = "x", ["createUserId"] = 12 }));
            Assert.DoesNotContain("POST /docs", server.Requests);
        }

        [Fact]
        public async Task History_IsListed_AndAZippedEntryIsFetchedByItsFile()
        {
            var api = Register("doc-history");
            files["h1"] = GzipUtils.CompressString("<doc>v1</doc>");
            var serve = server.Answer;
            server.Answer = (r, b) =>
                r == "GET /docs/7/3/history" ? DocServer.Ok("[{\"historyId\":1,\"userName\":\"Zhang\"},{\"historyId\":2,\"userName\":\"Li\"}]")
                : r == "GET /docs/7/3/history/1/content" ? DocServer.Ok("{\"IsZip\":true,\"FileId\":\"h1\",\"Content\":\"\"}")
                : serve(r, b);

            var list = await api.DocHistoryApi.List(7, 3);
            Assert.Equal(new[] { "Zhang", "Li" }, list.Select(h => (string)h.userName));
            Assert.Equal("<doc>v1</doc>", (await api.DocHistoryApi.GetContent(7, 3, 1)).Content);
        }

        [Fact]
        public async Task Offline_TheCachedFactoryAnswersMacrosFromTheLocalStore()
        {
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS EXECUTE_SQL_ALL");
            LocalDbCacheHelper.ExecutSql("CREATE TABLE EXECUTE_SQL_ALL (id TEXT, EXECUTE_SQL TEXT)");
            LocalDbCacheHelper.ExecutSql("INSERT INTO EXECUTE_SQL_ALL VALUES ('DOCTOR_DOCUMENT.Get.selectByIds', "
                + "'select @userName as DOCTOR, null as WARD where @patientId = 7')");
            HisLocalCacheUtil.IsOutLineRuning = true;
            try
            {
                var api = Register("doc-offline");
                Assert.IsType<WdCachedDocViewApiFactory>(api);
                server.Requests.Clear();

                var macros = await api.DictDeMacroApi.GetMacroData(7, 3, "H01", new[] { "DOCTOR" });

                Assert.Equal(new[] { "DOCTOR", "WARD" }, macros.Select(m => (string)m["id"]));
                Assert.Equal("", macros[1]["data"]);
                Assert.Empty(await api.DictDeMacroApi.GetMacroData(8, 3, "H01", new string[0]));
                Assert.Empty(server.Requests);
            }
            finally
            {
                HisLocalCacheUtil.IsOutLineRuning = false;
            }
        }
    }
}
