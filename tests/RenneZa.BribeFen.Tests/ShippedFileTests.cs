using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BribeFen.Model;
using BribeFen.TDataWork;
using BribeFen.TSqlBuilder;
using BribeFen.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client.Network;
using RenneZa.BribeFen.Fragments.TDataWork.Loader;
using RenneZa.BribeFen.Fragments.TTask;
using RenneZa.Common.Model;
using Xunit;

namespace RenneZa.BribeFen.Tests
{
    /// <summary>
    /// The files the designer and task pages load, read by the names and from the places their callers use. The
    /// callers' WorkDriverManager and TDataWorkProject.FromFile can't run under Mono (WorkDriver holds WPF
    /// controls), so the tests take their reading steps: a work file's works by "id" with their "dict_map" and
    /// "data_nodes", a project file through the engine's "conv" type list.
    /// </summary>
    [Collection("api server")]
    public class ShippedFileTests
    {
        private static readonly Assembly Fragments = typeof(TRequestServiceLoader).Assembly;

        private static JToken Work(string resource, string workId)
        {
            using (var stream = Fragments.GetManifestResourceStream(resource))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return JArray.Parse(reader.ReadToEnd()).Single(w => w.Value<string>("id") == workId);
            }
        }

        private static IEnumerable<string> NodeIds(JToken work) => work["data_nodes"].Select(n => n.Value<string>("id"));

        [Fact]
        public void DataWorkDesignerConfigListsCreatableStepsEachWithItsPanel()
        {
            // TDataWorkMgrFgmVM.LoadConfigMgr: the three type lists, the type map for TConverterTypeList, the "Work" panels.
            var work = Work("Resources\\data-work-config-mgr.json", "Work");
            Dictionary<string, string> List(string id) => work["dict_map"][id].ToObject<Dictionary<string, object>>().ToDictionary(k => k.Key, k => (string)k.Value);
            TConverterTypeList.Load(work["dict_map"]["AssemblyType"].ToObject<Dictionary<string, object>>(), true);

            // The add commands create the picked key's type; selecting the step binds the panel whose id is that key.
            foreach (var (id, baseType) in new[] { ("DataLoader", typeof(ITDataLoader)), ("DataWorker", typeof(ITDataWorker)), ("DataPusher", typeof(ITDataPusher)) })
            {
                Assert.NotEmpty(List(id));
                Assert.All(List(id).Keys, key => Assert.IsAssignableFrom(baseType, Activator.CreateInstance(TConverterTypeList.Get(key))));
                Assert.Empty(List(id).Keys.Except(NodeIds(work)));
            }
            Assert.Contains("YbInsuplcLoader", List("DataLoader").Keys);
            Assert.Empty(new[] { "mgr", "api", "listobj", "interface", "TDataMgrCommand" }.Except(NodeIds(work)));
        }

        [Fact]
        public void DesignerWorksHoldTheNodesTheirPagesBind()
        {
            // TMappingConfigFgmVM: a node per control type of CtrlTypeMap, and the form settings node.
            Assert.Empty(new[] { "TEditNode", "TIntNode", "TTimeNode", "TEditViewConf" }.Except(NodeIds(Work("WDEditFragments", "WDEditFragments"))));
            // TQueryConditionMgrFgmVM.OnSelectedParam.
            Assert.Contains("查询参数设置编辑", NodeIds(Work("T查询条件管理", "查询控件管理1")));
            // TSqlBuilderMgrFgmVM: the field panel and one per column selector type, whose fields bind the selector's keys.
            var sql = Work("data/view_data_xml.json", "projects-drivers");
            Assert.Empty(new[] { "DataFieldProp", nameof(TDbProjectSelector), nameof(TStringFormatColumnSelector) }.Except(NodeIds(sql)));
            global::BribeFen.TSqlBuilder.TTableColumnSelector[] selectors = { new TDbProjectSelector { DictProjectCode = "q" }, new TStringFormatColumnSelector { Format = "{0}" } };
            Assert.All(selectors, s => Assert.All(sql["data_nodes"].Single(n => n.Value<string>("id") == s.GetType().Name)["children"], f => Assert.True(s.ContainsKey(f.Value<string>("code")))));
        }

        [Fact]
        public void TaskProjectListsTasksAndLoadsAndSavesJobs()
        {
            using (var reader = new StreamReader(typeof(TDataWorkProject).Assembly.GetManifestResourceStream("conv")))
            {
                TConverterTypeList.Load(JArray.Parse(reader.ReadToEnd())[0]["dict_map"]["conv"].ToObject<Dictionary<string, object>>(), true);
            }
            // TTaskMgrFgm: Init("基础数据下载", "ATTask", "ADAttData01", "修订人"), the file beside the exe.
            var projects = JsonConvert.DeserializeObject<List<TDataWorkProject>>(ProjectUtil.ReadFile("基础数据下载"));
            Assert.NotNull(projects.Find(p => p.Code.Equals("ATTask")));
            var itf = Assert.IsType<TDataMgrInterface>(projects.Find(p => p.Code.Equals("ADAttData01")).Interfaces.Find(i => i.Code.Equals("修订人")));
            var task = "{\"ID\":\"t1\",\"HOSP_CODE\":\"H01\",\"TASK_NAME\":\"下载\",\"SCHEDULE_CRON\":\"0 0 1 * * ?\",\"INTERFACE_FILE\":\"i\",\"INTERFACE_FILENAME\":\"i\",\"WORK_FILENAME\":\"w\",\"WORK_FILE\":\"w\",\"IS_ENABLE\":1,\"DAYS_OFFSET\":-1}";
            using (var server = new ApiServer((path, body) => (200, path.EndsWith("paged") ? "{\"totalRecord\":1,\"data\":[" + task + "]}" : "[{\"JOB_ID\":\"j1\"}]")))
            {
                AppConfig.Config.ApiUrl = server.Url;
                NetUtils.SetApiUrl("");
                TDataWorkContext Context(string id, object value) => new TDataWorkContext(() => new Dictionary<string, object>()) { Works = itf.Works, [id] = value };

                // LoadData: the list work with the paging under the search loader's parameter id.
                var loader = (TRequestServiceLoader)itf.Works.Find(w => w.Code.Equals(itf.ListSearchWorkId)).Loaders.Find(l => l.Code.Equals(itf.ListSearchLoaderId));
                var context = Context(loader.ParamDataId, new Dictionary<string, object> { { "start", 1 }, { "end", 20 }, { "his_code", "H01" } });
                itf.Works.Find(w => w.Code.Equals(itf.ListWorkId)).Run(context);
                var paged = (TPaged<object>)context[loader.DataId];
                Assert.Equal("下载", TTaskInfo.FromObject(paged.DataList.Single()).Name);
                Assert.Equal(1, server.Requests.Last().Body["data"].Value<int>("start"));

                // LoadTaskJobs and SaveTaskJob: the works of the LOAD_JOB and SAVE_JOB commands, with the filter the
                // job page (TTaskJobFgmVM.LoadData) puts and the record TTaskJob.SaveData gives.
                string Start(string code) => itf.Commands.Find(c => c.Code.Equals(code)).StartWorkId;
                var load = itf.Works.Find(w => w.Code.Equals(Start("LOAD_JOB")));
                var begin = new DateTime(2026, 3, 1);
                context = Context(itf.SelectedItemDataId, new Dictionary<string, object> { { "TASKBEGIN", begin }, { "TASKEND", begin.AddDays(7).AddSeconds(-1) }, { "TASKID", "t1" } });
                load.Run(context);
                Assert.Single((List<object>)context[load.Loaders.First().DataId]);
                var filter = server.Requests.Last().Body["data"];
                Assert.Equal("t1", filter.Value<string>("TASKID"));
                Assert.Equal(begin, filter.Value<DateTime>("TASKBEGIN"));
                Assert.Equal(begin.AddDays(7).AddSeconds(-1), filter.Value<DateTime>("TASKEND"));
                itf.Works.Find(w => w.Code.Equals(Start("SAVE_JOB"))).Run(Context(itf.SelectedItemDataId, new TTaskJob { TaskId = "t1", JobId = "j1" }.SaveData()));
                Assert.StartsWith("v2/admin/data_work", server.Requests.Last().Path);
                Assert.Equal("t1", server.Requests.Last().Body["data"].Value<string>("TaskId"));
            }
        }
    }
}
