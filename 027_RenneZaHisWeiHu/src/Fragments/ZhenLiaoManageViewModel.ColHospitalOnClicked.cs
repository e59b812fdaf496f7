/*
 * Lets the user pick a hospital and reloads this fragment's list for it. Hospitals are fetched,
 * shown in a search panel pushed onto the parent fragment's stack, and the panel's callback stores
 * the chosen ID, then refreshes.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Controls.Component;
using RenneZa.DocView;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <inheritdoc />
    /// <summary>
    /// 住院医生站-诊疗医嘱管理
    /// </summary>
    public partial class ZhenLiaoManageViewModel : ListViewModel<ExpandoObject>
    {
        private async void ColHospital_OnClicked()
        {
            FindSearchBoxPanel searchBoxPanel = new FindSearchBoxPanel("职业防疫系统", "选择医院");
            // The panel is pushed only after this fetch completes.
            searchBoxPanel.Items = await GyDictHospitalInfoApi.Hospitals();

            searchBoxPanel.ActionTask = (o) =>
                {
                    //设置新的医院ID
                    CurrentHospital = AppHelper.ToJToken(o)["HospitalId"].ToObject<int>();
                    // Runs after CurrentHospital is set, so the refresh uses the new hospital.
                    RefreshDataCommand.Instance.Action.Invoke(Fragment, null);
                    return null;
                };

            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(searchBoxPanel));
            return;
        }
    }
}
