using System.Collections.Generic;
using System.Linq;
using BribeFen.Model;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;
using RenneZa.BribeFen.Fragments.TDataWork.Worker;
using Xunit;

namespace RenneZa.BribeFen.Tests
{
    public class WorkerMendTests
    {
        private static TDataWorkContext NewContext() => new TDataWorkContext(() => new Dictionary<string, object>());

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
