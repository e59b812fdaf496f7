using System.Collections.Generic;
using System.Linq;
using BribeFen.Model;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;
using BribeFen.TMapping;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client.Network;
using RenneZa.BribeFen.Fragments.TDataWork.Loader;
using RenneZa.BribeFen.Fragments.TDataWork.Pusher;
using RenneZa.BribeFen.Fragments.TMapping;
using RenneZa.BribeFen.Fragments.TTask;
using RenneZa.Common.Model;
using Xunit;

namespace RenneZa.BribeFen.Tests
{
    // The data-work pages and the task page's view model hold WPF types, which do not load under
    // Mono; these tests go through the engine extensions, the task worker and the mapping service.
    [Collection("api server")]
    public class DataWorkTests
    {
        private static ApiServer Serve(System.Func<string, JObject, (int, string)> handler)
        {
            var server = new ApiServer(handler);
            // The program's server line: the ApiUrl setting, read whenever NetUtils holds no line.
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
            return server;
        }

        private static TDataWorkContext NewContext() => new TDataWorkContext(() => new Dictionary<string, object>());

        [Fact]
        public void TaskRunPagesTheListAndPushesEachItemMarkingItsOutcome()
        {
            var rows = new[] { "{\"id\":1,\"name\":\"a\"}", "{\"id\":2,\"name\":\"b\"}", "{\"id\":3,\"name\":\"c\"}" };
            using (var server = Serve((path, body) =>
            {
                if (path == "api/service/paged")
                {
                    int start = body["data"].Value<int>("start"), end = body["data"].Value<int>("end");
                    return (200, "{\"totalRecord\":3,\"data\":[" + string.Join(",", rows.Skip(start).Take(end - start)) + "]}");
                }
                return (body.Value<int>("id") == 2 ? 500 : 200, "{}");
            }))
            {
                var load = new TRequestServiceLoader
                {
                    Code = "load", DataId = "rows", ParamDataId = "query", ServiceId = "tasks", ResultType = "paged", IsV2 = true,
                    Params = new List<TParamsField> { new TParamsField { Code = "start", Type = "整数" }, new TParamsField { Code = "end", Type = "整数" } }
                };
                var list = new TDataWorker { Code = "list" };
                list.Loaders.Add(load);
                var push = new TDataWorker { Code = "push" };
                push.Pushers.Add(new TRequestServicePusher { DataId = "item", Api = "push", ApiType = "URL", IsV2 = true });
                var itf = new TDataMgrInterface { Code = "itf", ListSearchWorkId = "list", ListSearchLoaderId = "load", SelectedItemDataId = "item" };
                itf.Works = new List<TDataWorker> { list, push };
                var context = NewContext();
                context["itf"] = itf;
                context["query"] = new Dictionary<string, object>();
                var worker = new TTaskWorker { TaskInterfaceId = "itf", TaskWorkId = "push", TaskItemNameFormat = "${name}-${id}", PageSize = 2 };

                worker.Run(context);

                var pages = server.Requests.Where(r => r.Path == "api/service/paged").Select(r => r.Body["data"].Value<int>("start") + "-" + r.Body["data"].Value<int>("end"));
                Assert.Equal(new[] { "0-2", "2-4" }, pages);
                Assert.Equal("tasks", server.Requests[0].Body.Value<string>("api_id"));
                Assert.Equal(new[] { 1, 2, 3 }, server.Requests.Where(r => r.Path == "push").Select(r => r.Body.Value<int>("id")));
                Assert.Equal(new[] { "a-1", "b-2", "c-3" }, worker.TaskItems.Select(t => t.Name));
                Assert.Equal(new[] { "成功", "错误", "成功" }, worker.TaskItems.Select(t => t.Status));
                Assert.Contains("请求服务时发生了异常", worker.TaskItems[1].Error);
                Assert.All(worker.TaskItems, t => Assert.True(t.End >= t.Begin));

                // The scheduler runs the same worker at every firing (here a second later: the client refuses a
                // repeated request within a second): a run reports its own items only.
                System.Threading.Thread.Sleep(1100);
                worker.Run(context);
                Assert.Equal(new[] { "a-1", "b-2", "c-3" }, worker.TaskItems.Select(t => t.Name));
            }
        }

        [Fact]
        public void RequestServiceLoaderReadsListsAndFirstRowsAndCachesByParameters()
        {
            using (var server = Serve((path, body) => (200, "[{\"code\":\"01\"},{\"code\":\"02\"}]")))
            {
                var context = NewContext();
                context["p"] = new Dictionary<string, object> { { "dept", 7 }, { "other", 1 } };
                var loader = new TRequestServiceLoader
                {
                    ParamDataId = "p", ServiceId = "depts", ResultType = "list", IsV2 = true, CacheId = "c",
                    Params = new List<TParamsField> { new TParamsField { Code = "dept", Type = "整数" } }
                };

                var listed = (List<object>)loader.Load(context);
                loader.Load(context);
                loader.ResultType = "model";
                ((Dictionary<string, object>)context["p"])["dept"] = 8;
                var first = (IDictionary<string, object>)loader.Load(context);

                Assert.Equal(2, listed.Count);
                Assert.Equal("02", ((IDictionary<string, object>)listed[1])["code"]);
                Assert.Equal("01", first["code"]);
                Assert.Equal(new[] { "api/service/list", "api/service/list" }, server.Requests.Select(r => r.Path));
                var sent = server.Requests[0].Body;
                Assert.Equal(new JObject { ["dept"] = 7 }, sent["data"]);
                Assert.Equal(8, server.Requests[1].Body["data"].Value<int>("dept"));
                Assert.Equal(new JArray("dept"), sent["int_params"]);
            }
        }

        [Fact]
        public void MappingSavedIsListedBackForItsTable()
        {
            var saved = new List<JObject>();
            using (var server = Serve((path, body) =>
            {
                if (path == "map/save")
                {
                    saved.Add(body);
                    return (200, "{}");
                }
                var data = saved.Where(s => s.Value<string>("mapping_table_code") == body.Value<string>("mapping_table_code")).Select(s => s["data"]);
                return (200, new JObject { ["totalRecord"] = saved.Count, ["data"] = new JArray(data) }.ToString());
            }))
            {
                var table = new TMappingBaseTable { MappingTableCode = "drug", QueryApi = "map/query", SaveApi = "map/save" };
                var mapping = new GenericTMappingInterface();
                var context = mapping.GetContext(new TMappingInterface { Code = "yb" }, table);
                context.SearchParams = new Dictionary<string, object> { { "type", "W" }, { "key", "ignored" } };

                mapping.Save(new List<IDictionary<string, object>>
                {
                    new Dictionary<string, object> { { "ID", "1" }, { "NAME", "甲" } },
                    new Dictionary<string, object> { { "ID", "2" }, { "NAME", "乙" } }
                }).Wait();
                var page = mapping.List("k", 20, 1).Result;

                Assert.All(saved, s => Assert.Equal("yb", s.Value<string>("code")));
                Assert.Equal(2, page.Total);
                Assert.Equal(new[] { "甲", "乙" }, page.DataList.Select(r => r["NAME"]));
                var query = server.Requests.Last().Body;
                Assert.Equal(new object[] { 21L, 40L, "k", "W" }, new object[] { query.Value<long>("start"), query.Value<long>("end"), query.Value<string>("key"), query.Value<string>("type") });
            }
        }
    }

    [CollectionDefinition("api server", DisableParallelization = true)]
    public class ApiServerCollection { }
}
