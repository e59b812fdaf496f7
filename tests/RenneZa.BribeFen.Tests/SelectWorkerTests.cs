using System.Collections.Generic;
using System.Linq;
using BribeFen.Model;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;
using RenneZa.BribeFen.Fragments.TDataWork.Worker;
using Xunit;

namespace RenneZa.BribeFen.Tests
{
    public class SelectWorkerTests
    {
        private static TDataWorkContext NewContext() => new TDataWorkContext(() => new Dictionary<string, object>());

        private static TDataWorkContext GroupContext()
        {
            var context = NewContext();
            context["target"] = new Dictionary<string, object>();
            context["rows"] = new List<object>
            {
                new Dictionary<string, object> { { "g", "A" }, { "amt", 1 }, { "other", 9 } },
                new Dictionary<string, object> { { "g", "A" }, { "amt", 2 }, { "other", 8 } },
                new Dictionary<string, object> { { "g", "B" }, { "amt", 3 }, { "other", 7 } },
            };
            return context;
        }

        private static TGroupSelectFillWorker GroupWorker(string fillType, string fillArgs = null)
        {
            var worker = new TGroupSelectFillWorker { DataId = "target", ListDataId = "rows", GroupField = "g", GroupType = "self", FillType = fillType, FillArgs = fillArgs };
            worker.GroupMappings["A"] = "aRows";
            worker.SelectMappings["aRows"] = new List<TKeyValue<string, string>> { new TKeyValue<string, string>("amt", "") };
            return worker;
        }

        [Fact]
        public void GroupSelectFillWithoutFillTypeStoresTheGroupsMappedRows()
        {
            var context = GroupContext();

            GroupWorker(null).Run(context);

            var rows = (List<IDictionary<string, object>>)((IDictionary<string, object>)context["target"])["aRows"];
            Assert.Equal(new object[] { 1, 2 }, rows.Select(r => r["amt"]));
            Assert.All(rows, r => Assert.Equal(new[] { "amt" }, r.Keys));
        }

        [Fact]
        public void GroupSelectListFillWritesTheNumberedSlots()
        {
            var context = GroupContext();

            GroupWorker("list", "{\"start\":1,\"count\":3,\"fields\":{\"amt\":\"{0}_{1}\"}}").Run(context);

            var target = (IDictionary<string, object>)context["target"];
            Assert.Equal(new object[] { 1, 2, "" }, new[] { target["amt_1"], target["amt_2"], target["amt_3"] });
            Assert.Equal(2, ((List<IDictionary<string, object>>)target["aRows"]).Count);
        }

        [Fact]
        public void SelectByTagListMergesOnlyTaggedFieldsIntoTheTargetRecords()
        {
            var context = NewContext();
            context.AddDataFields("src", new List<TDataField> { new TDataField { Code = "id", Tag = "a" }, new TDataField { Code = "name", Tag = "b" } });
            var source = new List<object>
            {
                new Dictionary<string, object> { { "id", 1 }, { "name", "x" } },
                new Dictionary<string, object> { { "id", 2 }, { "name", "y" } },
            };
            context["src"] = source;
            var worker = new TDataSelectByTagWorker { DataId = "src", Tags = "a", TargetDataId = "dst" };

            worker.Run(context);

            var target = ((List<object>)context["dst"]).Cast<IDictionary<string, object>>().ToList();
            Assert.Equal(new object[] { 1, 2 }, target.Select(r => r["id"]));
            Assert.All(target, r => Assert.False(r.ContainsKey("name")));
            Assert.All(source.Cast<IDictionary<string, object>>(), r => Assert.True(r.ContainsKey("name")));

            // A second run merges into the records now held by the target: their other keys stay.
            target[0]["note"] = "kept";
            worker.Run(context);
            var merged = (IDictionary<string, object>)((List<object>)context["dst"])[0];
            Assert.Equal("kept", merged["note"]);
            Assert.Equal(1, merged["id"]);
        }
    }
}
