using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BribeFen.Model;
using BribeFen.TDataWork;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Emr.Main.Fragments.BingLi;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>
    /// The files the record pages load, read as their loaders read them. The loaders can't run under Mono
    /// (WorkDriverManager keeps WorkDriver, which holds WPF controls, and TDataWorkProject.FromFile loads its
    /// converter list through it), so the tests take the loaders' steps on the same resources: the DIP page's
    /// work file as WorkDriverManager.LoadWork reads it, the field-settings project as FromFile reads it
    /// (converter list from BribeFen's "conv"), found and run as the temperature sheet's command does.
    /// </summary>
    public class ShippedFileTests
    {
        private static string Resource(Assembly assembly, string name)
        {
            using (var stream = assembly.GetManifestResourceStream(name))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void TheDipWorkFileHoldsTheWorksTheDipPageUses()
        {
            var works = JsonConvert.DeserializeObject<JArray>(Resource(typeof(HuLiUtil).Assembly, "dip_temp"));
            JToken Work(string id) => works.Single(w => w.Value<string>("id") == id);

            Assert.NotNull(works.Select(w => w.Value<JObject>("dict_map")?["patientFind.dept"]).First(d => d != null).ToObject<Dictionary<string, object>>());
            Assert.Equal(new[] { "DipPatient", "DipMzManTeDiag", "DipCost", "DipIcu", "DipChuYuanDiag", "DipSurgery" },
                Work("DipPatientWork")["data_nodes"].Select(n => n.Value<string>("id")));
            // The upload reads the built input by each node's object_root; every node asks its rows from its api_id.
            var upload = Work("ApiDipWork")["data_nodes"];
            Assert.Equal(new[] { "current_hosp_info", "diseaseinfo", "operinfo", "itemlist", "prepayinfo", "feeinfo" }, upload.Select(n => n.Value<string>("object_root")));
            Assert.All(works.SelectMany(w => w["data_nodes"]), n => Assert.False(string.IsNullOrEmpty(n.Value<string>("api_id"))));
        }

        [Fact]
        public void FieldSettingsFindAndRunTheirWorker()
        {
            var bribeFen = typeof(TDataWorkProject).Assembly;
            var conv = JsonConvert.DeserializeObject<JArray>(Resource(bribeFen, "conv"))[0]["dict_map"]["conv"].ToObject<Dictionary<string, object>>();
            TConverterTypeList.Load(conv, true);
            var projects = JsonConvert.DeserializeObject<List<TDataWorkProject>>(Resource(typeof(HuLiUtil).Assembly, "FIELD_SETTING_PROJECT_PATH"));

            var itf = projects.Find(p => p.Code.Equals(RenneZa.Common.Constant.Emr.ProjectCode_统一病历))?.Interfaces.Find(i => i.Code.Equals(RenneZa.Common.Constant.Emr.InterfaceCode_编辑体温单));
            var worker = itf?.Works.Find(w => "FIELD_SETTING_WORKER".Equals(w.Code));
            Assert.NotNull(worker);
            var mgr = Assert.IsType<TDataMgrInterface>(itf);
            var context = new TDataWorkContext(null) { Works = mgr.Works };
            ((ITDataWorker)worker).Run(context);
            Assert.False(context.IsCancel);
        }
    }
}
