/*
 * Builds a list screen that loads lookup tables, then fills the view model's Items with the rows
 * from YkDrugStockApi.ListFrozenForFenXi for the current date range. The constructor stores the
 * flow value and starts InitializeData, which fills Users from the local user cache and Units from
 * BaseUnitApi before the first OnCommandRefresh. InitialCommand binds the Excel, print and refresh
 * commands to the handlers here. Initialization and refresh share WaitMessage, and a flag decides
 * which of them clears it.
 */
using System;
using RenneZa.Common.Constant;
using RenneZa.Common.Command;
using RenneZa.Common.Model.View;
using RenneZa.His.Common.HisCache;
using RenneZa.Api.V2.His.Api;
using System.Linq;
using RenneZa.Controls.Excel;
using System.Windows.Controls;
using System.Threading.Tasks;
using RenneZa.His.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenneZa.Common.Fragments;
using RenneZa.Common.Extension;

namespace RenneZa.His.YaoKu.Fragments.FenXi
{
    public partial class DongJieYaoPinFenXiFragment : FragmentList
    {
        public string Flow { get; set; }
        public DongJieYaoPinFenXiFragment(string flow)
        {
            InitializeComponent();
            InitializeData(flow);
        }
        private async void InitializeData(string flow)
        {
            var refreshStarted = false;
            try
            {
                Flow = flow;
                Model.WaitMessage = "正在初始化";
                // A duplicate UserAcct makes ToDictionary throw, which lands in the catch below
                // and skips the unit load and the first refresh. A null cache result leaves Users
                // null.
                Model.Users = LocalCachedQuery<CachedUser>.New().Query()?.ToDictionary(u => (object)u.UserAcct, u => (object)u.Name);
                var units = await BaseUnitApi.List(His.Common.His.his.HospitalCode);
                Model.Units = units?.ToDictionary(k => (object)k.Id.ToString(), v => (object)v.Name);
                refreshStarted = true;
                OnCommandRefresh(null);
                Focus();
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, "无法初始化,请联系管理员", IconType.Error);
            }
            finally
            {
                // Once refresh has started, it owns WaitMessage. It sets the wait text and returns
                // at its first await, so clearing the text here would hide it while the query is
                // still running.
                if (!refreshStarted)
                {
                    Model.WaitMessage = null;
                }
            }
        }
        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandExcel = new ActionCommand(OnCommandExcel);
            Model.CommandPrint = new ActionCommand(OnCommandPrint);
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh);
        }
        private async void OnCommandRefresh(object obj)
        {
            try
            {
                Model.Message = "查询中";
                Model.MessageLevel = IconType.Info;
                // The blocking wait text appears only on the first load, while Items is null.
                // Later refreshes keep the old rows visible.
                Model.WaitMessage = Model.Items == null ? "查询中" : null;
                var list = await YkDrugStockApi.ListFrozenForFenXi(His.Common.His.his.HospitalCode, Flow, Model.DateStart, Model.DateEnd);
                Model.Items = new ObservableCollection<object>(list);
                Model.ShowMessage($"共查询 {list.Count} 个单据", IconType.Success);
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, null, IconType.Warning);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }
        private void OnCommandPrint(object obj)
        {
            Model.ShowMessage("正在打印报表", IconType.Warning);
        }
        private void OnCommandExcel(object obj)
        {
            ExcelExport.ExportExcel(this, Grid, "动态要货", false);
        }
    }
}
