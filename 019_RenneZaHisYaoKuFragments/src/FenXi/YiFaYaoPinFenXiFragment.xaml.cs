/*
 * Loads lookup tables and two date-bounded result sets for a list screen, filling Items from
 * YkDrugStockApi.ListFaYaoForFenXi and Items2 from YkOutStockRecApi.ListForFenXi. The constructor
 * stores the flow value and starts InitializeData, which records the hospital code, builds the
 * user, doctor and unit dictionaries, then triggers the first refresh. InitialCommand wires the
 * Excel, print and refresh commands. Refresh queries both sets one after the other, using Flow and
 * the current date range. Initialization and refresh share WaitMessage, and a flag decides which
 * of them clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Excel;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YaoKu.Fragments.FenXi
{
    /// <summary>
    /// YiFaYaoPinFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YiFaYaoPinFenXiFragment : FragmentList
    {
        public string Flow { get; set; }

        public YiFaYaoPinFenXiFragment(string flow)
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
                Model.WaitMessage = "正在初始化…";
                Model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;

                // A duplicate UserAcct makes ToDictionary throw, which lands in the catch below
                // and skips the doctors, the units and the first refresh. A null cache result
                // leaves Users null.
                Model.Users = LocalCachedQuery<CachedUser>.New().Query()?.ToDictionary<CachedUser, object, object>(u => u.UserAcct, u => u.Name);
                Model.Doctors = HisLocalCacheUtil.LoadDoctorList(RenneZa.His.Common.His.his.HospitalCode)?.ToDictionary<CachedDoctor, object, object>(k => k.UserAcct, v => v.Name);
                var units = await BaseUnitApi.List(RenneZa.His.Common.His.his.HospitalCode);
                Model.Units = units?.ToDictionary<BaseUnit, object, object>(k => k.Id.ToString(), v => v.Name);

                refreshStarted = true;
                OnCommandRefresh(null);
                Focus();
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, "初始化遇到错误", IconType.Error);
            }
            finally
            {
                // Refresh sets its own WaitMessage and returns at its first await. Clearing the
                // text here after refresh has started would hide the wait text in the middle of
                // the query.
                if (!refreshStarted)
                {
                    Model.WaitMessage = null;
                }
            }
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandExcel = new ActionCommand(OnCommandExcel, 500);
            Model.CommandPrint = new ActionCommand(OnCommandPrint, 500);
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh, 500);
        }

        private async void OnCommandRefresh(object obj)
        {
            try
            {
                Model.Message = "正在准备…";
                Model.MessageLevel = IconType.Info;
                Model.WaitMessage = Model.Items == null ? "正在准备…" : null;
                var items = await YkDrugStockApi.ListFaYaoForFenXi(RenneZa.His.Common.His.his.HospitalCode, Flow, Model.DateStart, Model.DateEnd);
                Model.Items = new ObservableCollection<object>(items);
                // The second query runs only after the first succeeds. If it fails, Items already
                // holds the new rows while Items2 keeps its previous contents.
                var items2 = await YkOutStockRecApi.ListForFenXi(RenneZa.His.Common.His.his.HospitalCode, Flow, Model.DateStart, Model.DateEnd);
                Model.Items2 = new ObservableCollection<object>(items2);
                // Reports the combined count; for example, 12 rows from the first query plus 3
                // from the second gives 15.
                Model.ShowMessage($"共加载 {items.Count+items2.Count} 条数据。",IconType.Success);
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, null, IconType.Info);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

        private void OnCommandPrint(object obj)
        {
            Model.ShowMessage(MessageDisplay.ActionUnderDevelop, IconType.Info);
        }

        private void OnCommandExcel(object obj)
        {
            ExcelExport.ExportExcel(this, Grid1, "药品法药入库导出");
        }
    }
}
