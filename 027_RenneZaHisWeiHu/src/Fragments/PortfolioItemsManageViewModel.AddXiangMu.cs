/*
 * Loads the hospital list, builds a search panel over it with FindSelected as the panel's action,
 * and pushes that panel onto the parent fragment's stack.
 */
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 项目管理
    /// </summary>
    public partial class PortfolioItemsManageViewModel : ListViewModel<ExpandoObject>
    {
        private async void AddXiangMu()
        {
            // The panel is built and pushed only after this request completes, so nothing appears
            // until the hospital list has been returned.
            var items = await GyDictHospitalInfoApi.Hospitals();
            var searchBasePanel = new FindSearchBoxPanel("项目名称", "请选择项目名称")
            {
                Items = items,
                ActionTask = FindSelected,
            };
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(searchBasePanel, false), -1);
        }
    }
}
