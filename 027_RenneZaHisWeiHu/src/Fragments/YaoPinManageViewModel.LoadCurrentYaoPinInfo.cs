/*
 * Fills view state from the drug service: a same-spec drug list for one drug, and a paged drug
 * list for the current hospital.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Dynamic;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
        private async void LoadCurrentYaoPinInfo(WdYaoPin yaoPin)
        {
            // For non-root admins, a drug whose DisableSign matches this literal loads nothing,
            // and SameSpecDrugs keeps its previous value.
            if (!IsRootAdmin && "拒绝使用".Equals(yaoPin.DisableSign))
            {
                return;
            }
            if (!IsSameSpecs)
            {
                return;
            }
            SameSpecDrugs = await ServiceRequestV2.Get("yfsamespecdrug/getbydrug").Arg("drug", yaoPin.DrugCode).RequestList<YfSameSpecDrug>("yaopinfl");
        }
        async Task LoadData(string ypCode, object pageIndex, int index = 0)
        {
            // pageIndex must hold a boxed int, or this cast throws.
            var response = await ServiceRequestV2.Get("yf/drug").Arg("hospital", StaticObject.RyInfo["yljgdm"]).Arg("query", ypCode).Page((int)pageIndex, index).Request();
            // The as cast yields null when EntityResult is not an IEnumerable<ExpandoObject>.
            ListData = (response.EntityResult as IEnumerable<ExpandoObject>).ToObservableCollection();
            response.Entity = null;
        }
    }
}
