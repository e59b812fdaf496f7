using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.Emr.Api;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>
    /// A record created from a template, saved and reopened through the API classes the record pages call
    /// (CaseInfoApi.Add/UpdateContent, CaseContentApi.FindDocContentByDocId), against a server on loopback
    /// that keeps the uploaded files. The pages themselves can't run under Mono (the create runs in a WPF dialog's
    /// callback; the editor view model's base holds the WPF editor), so the dictionaries carry the keys these API
    /// classes read ("Content"; "dataBase64", "docName").
    /// </summary>
    public class CaseRecordTests
    {
        [Fact]
        public async Task ARecordFromATemplateIsSavedAndReopenedWithItsContent()
        {
            var files = new Dictionary<string, string>();
            string contentFile = null, templateFile = null;
            JObject added = null, saved = null;
            using (var server = new EmrServer((method, path, query, body) =>
            {
                if (path == "/v2/file/upload")
                {
                    string id = "F" + (files.Count + 1);
                    files[id] = Regex.Match(body, "filename=[^\r\n]*\r\n(?:[^\r\n]+\r\n)*\r\n(.*?)\r\n--", RegexOptions.Singleline).Groups[1].Value;
                    return EmrServer.Ok($"\"{id}\"");
                }
                if (path.StartsWith("/v2/file/download/"))
                    return EmrServer.Ok($"\"{Convert.ToBase64String(Encoding.UTF8.GetBytes(files[path.Substring(18)]))}\"");
                if (path == "/Api/Emr/DictCaseTmpl/") { templateFile = (string)JObject.Parse(body)["fileId"]; return EmrServer.Ok("null"); }
                if (path == "/case-infos/add") { added = JObject.Parse(body); return EmrServer.Ok("\"7\""); }
                if (path == "/case-infos/content") { saved = JObject.Parse(body); contentFile = (string)saved["dataBase64Zip"]; return EmrServer.Ok("null"); }
                if (path.EndsWith("/CaseContent/FindByDocId"))
                    return EmrServer.Ok(query.Contains("FromTmpl=1") ? $"{{\"DocTmplFile\":\"{templateFile}\"}}" : $"{{\"DocContentFile\":\"{contentFile}\"}}");
                return "{\"code\":404,\"message\":\"no route\"}";
            }))
            {
                // The template saved through the template API: its content goes up as a file.
                string template = Convert.ToBase64String(Encoding.UTF8.GetBytes("<emr>主诉：</emr>"));
                await DictCaseTmplApi.Add(new Dictionary<string, object> { ["Name"] = "首次病程记录", ["Content"] = template });
                Assert.Equal("F1", templateFile);

                string docId = await CaseInfoApi.Add(new Dictionary<string, object>
                {
                    ["PatientId"] = 42L, ["TemplateID"] = 3L, ["Name"] = "首次病程记录",
                    ["dataBase64"] = CaseCommonApi.EmptyBase64String, ["docName"] = "首次病程记录",
                });
                Assert.Equal("7", docId);
                Assert.Equal(3, (int)added["TemplateID"]);
                Assert.Equal(1, (int)added["isSaveBase64"]);
                Assert.Equal("F2", (string)added["dataBase64Zip"]);

                // A new record (no saved version) opens with the template's content.
                dynamic opened = await CaseContentApi.FindDocContentByDocId(42, 7, true);
                Assert.Equal(template, (string)opened.DocContent);

                string edited = Convert.ToBase64String(Encoding.UTF8.GetBytes("<emr>主诉：发热3天</emr>"));
                await CaseInfoApi.UpdateContent(new Dictionary<string, object>
                {
                    ["patientId"] = 42L, ["docId"] = 7, ["dataBase64"] = edited, ["docName"] = "首次病程记录",
                });
                // The content travels as an uploaded file; the request carries only the empty marker.
                Assert.Equal(CaseCommonApi.EmptyBase64String, (string)saved["dataBase64"]);

                dynamic reopened = await CaseContentApi.FindDocContentByDocId(42, 7);
                Assert.Equal(edited, (string)reopened.DocContent);
                Assert.Equal(new[] { "POST /v2/file/upload", "POST /case-infos/add" }, server.Requests.Skip(2).Take(2));
            }
        }
    }
}
