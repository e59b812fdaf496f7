using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using EMRView;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.DocView.Models;
using RenneZa.Emr.View;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>
    /// A record typed, saved and reopened through the record page's view model (PatientBingLiDocumentEmrVM:
    /// OnSave, LoadFromBase64String) on the record view of 032, against a loopback server that keeps the
    /// uploaded files. The WPF control (WDEmrView) can't run under Mono: the view model is made around the
    /// engine view the control holds, and the typing goes through what the control's "插入" (InsertText at
    /// the caret) and "填写" (frmRecordPop.OnSetActiveItemText) call. ShowDocument itself can't run here (its
    /// recovery branch asks through a WPF message box, and the runtime binder of its dynamic reads loads
    /// the view model's WPF members), so the reopen reads the content where ShowDocument now reads it.
    /// </summary>
    public class RecordEditTests
    {
        [Fact]
        public async Task ATypedRecordIsSavedAndReopenedWithWhatWasTyped()
        {
            var files = new Dictionary<string, string>();
            string contentFile = null;
            using (new EmrServer((method, path, query, body) =>
            {
                if (path == "/v2/file/upload")
                {
                    string id = "F" + (files.Count + 1);
                    files[id] = Regex.Match(body, "filename=[^\r\n]*\r\n(?:[^\r\n]+\r\n)*\r\n(.*?)\r\n--", RegexOptions.Singleline).Groups[1].Value;
                    return EmrServer.Ok($"\"{id}\"");
                }
                if (path.StartsWith("/v2/file/download/"))
                    return EmrServer.Ok($"\"{Convert.ToBase64String(Encoding.UTF8.GetBytes(files[path.Substring(18)]))}\"");
                if (path == "/case-infos/content") { contentFile = (string)JObject.Parse(body)["dataBase64Zip"]; return EmrServer.Ok("null"); }
                if (path == "/case-infos/list") return EmrServer.Ok("[{\"DocId\":7,\"IsDel\":false}]");
                if (path.EndsWith("/CaseContent/FindByDocId")) return EmrServer.Ok($"{{\"DocContentFile\":\"{contentFile}\"}}");
                return "{\"code\":404,\"message\":\"no route\"}";
            }))
            {
                var vm = NewRecordVM();
                var saved = new TaskCompletionSource<object>();
                vm.OnCallbackEvent = e => saved.TrySetResult(e.Data);

                // Typed into the record: text at the caret, then a data element given its value.
                Assert.True(vm.EmrView.InsertText("主诉：发热3天"));
                DeItem temperature = vm.InsertDeItem("1001", "体温", null);
                bool cancel = false;
                new frmRecordPop(vm).OnSetActiveItemText(temperature, "38.5℃", ref cancel);
                vm.OnSave(vm, EventArgs.Empty);
                Assert.Equal(true, await saved.Task);
                Assert.Equal("F1", contentFile);

                // Reopened as ShowDocument reads it: the downloaded content (DocContent) into the record view.
                dynamic content = await CaseContentApi.FindDocContentByDocId(42, 7);
                var reopened = NewRecordVM();
                reopened.LoadFromBase64String(Encoding.UTF8.GetString(Convert.FromBase64String((string)content.DocContent)));
                Assert.Equal("主诉：发热3天38.5℃", reopened.EmrView.SaveToText());
            }
        }

        [Fact]
        public void ClearingASummedCellTakesItsNumberOutOfTheSum()
        {
            var sum = new WDDeEquationSumItem { Cells = "c(T1(1,1;T1(2,1" };
            sum.Build();
            Assert.Equal(5m, sum.Sum("T1", 1, 1, "5"));
            Assert.Equal(7m, sum.Sum("T1", 2, 1, "2"));
            Assert.Equal(2m, sum.Sum("T1", 1, 1, ""));
        }

        /// <summary>The record page's view model around the engine view (what its WPF control holds).</summary>
        private static PatientBingLiDocumentEmrVM NewRecordVM()
        {
            var vm = (PatientBingLiDocumentEmrVM)FormatterServices.GetUninitializedObject(typeof(PatientBingLiDocumentEmrVM));
            typeof(WDEmrViewVM).GetField("_view", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, new WDEmrBaseView());
            var doc = new BingLiDocNode { Info = new CaseInfo { DocId = 7, Name = "首次病程记录" }, Patient = new PatientNode { Info = new PatientModel { Id = 42 } } };
            typeof(PatientBingLiDocumentEmrVM).GetProperty("Document").SetValue(vm, doc);
            typeof(PatientBingLiDocumentEmrVM).GetProperty("Paper").SetValue(vm, new PaperInfo("A4"));
            vm.FragmentVM = new ModalViewModel();
            return vm;
        }
    }
}
