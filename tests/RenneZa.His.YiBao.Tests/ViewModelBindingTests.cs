using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using LN = RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The pages bind these view-model members by name; a member stored under another key told the
    /// page of a change under that key, so the page never showed what the plug-in set.
    /// </summary>
    public class ViewModelBindingTests
    {
        static List<string> Changes(INotifyPropertyChanged model)
        {
            var names = new List<string>();
            model.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            return names;
        }

        [Fact]
        public void GuizhouSettlementDialogTakesTheDiseaseTypeOfThePickedRow()
        {
            var vm = new GzOrgJieSuanFgmVM();
            var changes = Changes(vm);
            // A row as GzOrgYbPlug builds the dialog's disease list.
            IDictionary<string, object> row = new ExpandoObject();
            row["DiagCode"] = "M01";
            row["DiagName"] = "name";
            row["DiseaseType"] = "3";
            vm.DiagList = new List<object> { row };
            vm.SelectedDiag = row;
            Assert.Equal("3", vm.DiagType);
            Assert.Contains(nameof(GzOrgJieSuanFgmVM.DiagList), changes);
            Assert.Contains(nameof(GzOrgJieSuanFgmVM.DiagType), changes);
        }

        [Fact]
        public void PartialInsuranceDialogAnnouncesItsAdmissionTypesUnderTheBoundName()
        {
            var vm = new ZiFeiToYiBaoFgmVM();
            var changes = Changes(vm);
            vm.RuYuanTypeList = new List<RenneZa.His.Models.Db.BaseDjlx>();
            vm.ZhuYuanNo = "1";
            Assert.Contains(nameof(ZiFeiToYiBaoFgmVM.RuYuanTypeList), changes);
            Assert.Contains(nameof(ZiFeiToYiBaoFgmVM.ZhuYuanNo), changes);
        }

        [Fact]
        public void LiaoNingManagerResultsAnnounceUnderTheBoundNames()
        {
            var a = new LN.Call1901Args();
            var b = new LN.Call13203Args();
            var changes = Changes(a);
            var changes2 = Changes(b);
            a.Items = new Newtonsoft.Json.Linq.JArray(1);
            b.Data = new Newtonsoft.Json.Linq.JArray(1);
            Assert.Contains(nameof(LN.Call1901Args.Items), changes);
            Assert.Contains(nameof(LN.Call13203Args.Data), changes2);
        }
    }
}
