using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BribeFen.Model;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;
using BribeFen.TDataWork.Pusher;
using BribeFen.TDataWork.Worker;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BribeFen.Tests
{
    /// <summary>Object the project's invoke steps call, put into the context as "sink".</summary>
    public class Sink
    {
        public List<string> Pushed { get; } = new List<string>();

        public int Count(List<object> rows) => rows.Count;

        public string Join(List<object> rows, string field) =>
            string.Join("|", rows.Cast<IDictionary<string, object>>().Select(r => r[field]));

        public void Push(string text, int times)
        {
            for (var i = 0; i < times; i++) Pushed.Add(text);
        }
    }

    public class DataWorkTests
    {
        private const string ProjectJson = @"[{
  ""code"": ""p1"", ""name"": ""demo"",
  ""interfaces"": [{
    ""type"": ""interface"", ""code"": ""i1"",
    ""works"": [{
      ""code"": ""main"",
      ""loaders"": [
        { ""type"": ""TCreateObjectDataLoader"", ""data_id"": ""rows"", ""data_type"": ""array"", ""array_size"": 2,
          ""data_fields"": [{ ""code"": ""name"", ""type"": ""string"", ""length"": 3, ""default"": ""a-b"" }] },
        { ""type"": ""TObjectMethodInvokeLoader"", ""data_id"": ""count"", ""object_id"": ""sink"", ""method_name"": ""Count"", ""args"": ""[\""@rows\""]"" }
      ],
      ""workers"": [
        { ""type"": ""TDataValidateWorker"", ""data_id"": ""rows"" },
        { ""type"": ""TStringWorker"", ""data_id"": ""rows"", ""data_field"": ""name"", ""op_type"": ""split"", ""op_args"": ""-"", ""target_data_fields"": ""first;second"" },
        { ""type"": ""TObjectMethodInvokeWorker"", ""object_id"": ""sink"", ""method_name"": ""Join"", ""args"": ""[\""@rows\"", \""first\""]"", ""target_data_id"": ""joined"" },
        { ""type"": ""TStringWorker"", ""enable"": false, ""data_id"": ""missing"" }
      ],
      ""pushers"": [
        { ""type"": ""TDataWorkerPusher"", ""work_id"": ""after"" },
        { ""type"": ""TObjectMethodInvokePusher"", ""object_id"": ""sink"", ""method_name"": ""Push"", ""args"": ""[\""@copy\"", 2]"" }
      ]
    }, {
      ""code"": ""after"",
      ""workers"": [{ ""type"": ""TDataSetWorker"", ""data_id"": ""joined"", ""target_data_id"": ""copy"" }]
    }]
  }]
}]";

        /// <summary>
        /// Reads the project as TDataWorkProject.FromFile does: the "conv" type list first, then the
        /// JSON. FromFile itself reads the list through WorkDriverManager, whose views need WPF.
        /// </summary>
        private static TDataWorkInterface LoadInterface()
        {
            using (var reader = new StreamReader(typeof(TDataWorkProject).Assembly.GetManifestResourceStream("conv")))
            {
                var conv = JArray.Parse(reader.ReadToEnd())[0]["dict_map"]["conv"].ToObject<Dictionary<string, object>>();
                TConverterTypeList.Load(conv, true);
            }
            var project = JsonConvert.DeserializeObject<List<TDataWorkProject>>(ProjectJson).Single(p => p.Code == "p1");
            return project.Interfaces.Single();
        }

        private static TDataWorkContext NewContext(TDataWorkInterface itf, Sink sink)
        {
            var context = new TDataWorkContext(() => new Dictionary<string, object>()) { Works = itf.Works };
            context["sink"] = sink;
            return context;
        }

        [Fact]
        public void ProjectRunsLoadersWorkersAndPushersInOrder()
        {
            var itf = LoadInterface();
            var sink = new Sink();
            var context = NewContext(itf, sink);

            context.GetWork("main").Run(context);

            Assert.Equal(2, context["count"]);
            var rows = context.GetDynamics("rows").Cast<IDictionary<string, object>>().ToList();
            Assert.All(rows, r => Assert.Equal(("a", "b"), ((string)r["first"], (string)r["second"])));
            Assert.Equal("a|a", context["copy"]);
            Assert.Equal(new[] { "a|a", "a|a" }, sink.Pushed);
            Assert.Equal("name", context.GetDataFields("rows").Single().Code);
            Assert.False(context.SourceData.ContainsKey("missing"));
        }

        private class CancelWorker : ITDataWorker
        {
            public override void Run(TDataWorkContext context) => context.IsCancel = true;
        }

        [Fact]
        public void CancelledStepStopsTheRestOfTheWork()
        {
            var itf = LoadInterface();
            var sink = new Sink();
            var context = NewContext(itf, sink);
            var main = context.GetWork("main");
            main.Workers.Insert(2, new CancelWorker());

            main.Run(context);

            Assert.True(context.IsCancel);
            Assert.Equal(2, context["count"]);
            Assert.IsType<CancelWorker>(context.CurRunner);
            Assert.False(context.SourceData.ContainsKey("joined"));
            Assert.Empty(sink.Pushed);
        }

        [Fact]
        public void StepsReportBadConfigurationAndBadData()
        {
            var itf = LoadInterface();
            var context = NewContext(itf, new Sink());
            context["rows"] = new List<object> { new Dictionary<string, object> { ["name"] = "" } };

            var noMethod = new TObjectMethodInvokeWorker { ObjectId = "sink", MethodName = "Count", Args = "[\"@rows\", 1]" };
            Assert.Throws<MissingMethodException>(() => noMethod.Run(context));
            var noObject = new TObjectMethodInvokeWorker { ObjectId = "nobody", MethodName = "Count" };
            Assert.Throws<KeyNotFoundException>(() => noObject.Run(context));

            context.AddDataFields("rows", context.GetWork("main").Loaders[0].DataFields);
            var error = Assert.Throws<Exception>(() => new TDataValidateWorker { DataId = "rows" }.Run(context));
            Assert.Contains("编码:name 不允许为空 在:0行", error.Message);
        }

        [Fact]
        public void ValidationChecksOnlyTheTaggedFields()
        {
            var context = new TDataWorkContext(() => new Dictionary<string, object>());
            context["rows"] = new List<object> { new Dictionary<string, object> { ["full_name"] = "Li", ["name"] = "" } };
            context.AddDataFields("rows", new List<TDataField> { new TDataField { Code = "full_name" }, new TDataField { Code = "name" } });

            new TDataValidateWorker { DataId = "rows", Tags = "full_name" }.Run(context);
        }

        [Fact]
        public void CsvExportQuotesValuesAndNamesUndefinedFieldsByCode()
        {
            var file = Path.GetTempFileName();
            try
            {
                var context = new TDataWorkContext(() => new Dictionary<string, object>());
                context["rows"] = new List<object> { new Dictionary<string, object> { ["name"] = "say \"hi\"", ["memo"] = "m" } };
                context.AddDataFields("rows", new List<TDataField> { new TDataField { Code = "name", Name = "Name" } });

                new TFilePusher { DataId = "rows", FileType = "csv", FieldFilterType = "code", FieldTags = "name,memo", HeaderType = "name", FilePath = file }.Push(context);

                Assert.Equal(new[] { "\"Name\",\"memo\"", "\"say \"\"hi\"\"\",\"m\"" }, File.ReadAllLines(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
