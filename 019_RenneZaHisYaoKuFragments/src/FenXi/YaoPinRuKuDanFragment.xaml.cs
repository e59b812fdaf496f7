/*
 * A list fragment for the records returned by YkInStockRecApi.ListForFenXi for one DrugStockId.
 * The constructor stores the id and title, fills lookup dictionaries on Model (states, units,
 * ways, users), and then starts the first refresh. Refresh replaces Model.Items with the fetched
 * records. The commands registered in InitialCommand reload the list, open the selected record
 * read-only on the fragment stack, or export Grid to Excel. The print command only shows a
 * warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YaoKu.Constant;

namespace RenneZa.His.YaoKu.Fragments.FenXi
{
    /// <summary>
    /// YaoPinRuKuDanFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinRuKuDanFragment : FragmentList
    {
        public string DrugStockId { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public YaoPinRuKuDanFragment(string drugStockId, string title)
        {
            InitializeComponent();
            InitializeData(drugStockId, title);
        }

        /// <summary>
        /// Binds the toolbar commands after the base class has set up its own commands.
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandExcel = new ActionCommand(OnCommandExcel);
            Model.CommandPrint = new ActionCommand(OnCommandPrint);
            Model.CommandDetail = new ActionCommand(OnCommandDetail);
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void InitializeData(string drugStockId, string title)
        {
            var refreshStarted = false;
            try
            {
                // Stored before the first await, so the refresh started at the end of this method
                // already has the id.
                DrugStockId = drugStockId;
                Model.WaitMessage = "正在加载";
                Model.Title = "药品入库单-" + title;
                // Keys are the enum values cast to int and then turned into strings, so State.Temp
                // becomes its integer text, not its name.
                Model.States = new Dictionary<object, object>
                {
                    { ((int)YaoPinRuKuDanViewModel.State.Temp).ToString(),"未入院区" },
                    { ((int)YaoPinRuKuDanViewModel.State.InStock).ToString(),"已入院区" },
                    { ((int)YaoPinRuKuDanViewModel.State.Check).ToString(),"已入库" },
                };
                {
                    // Model is read before the await, and the unit list is assigned to that same
                    // instance when the call resumes.
                    var vm = Model;
                    var list = await BaseUnitApi.List(RenneZa.His.Common.His.his.HospitalCode);
                    // A null list leaves Units null. A duplicate Id makes ToDictionary throw,
                    // which skips the refresh and lands in the catch.
                    vm.Units = list?.ToDictionary(k => (object)k.Id.ToString(), v => (object)v.Name);
                }

                {
                    var arr = HisLocalCacheUtil.LoadBaseDict("HIS.HOSPITAL_WAY");
                    Model.Ways = arr.ToDictionary(k => (object)k.Id, v => (object)v.Name);
                }

                {
                    var arr = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Hospital_User);
                    Model.Users = arr.ToDictionary(k => (object)k.Value, v => (object)v.Name);
                }

                // Set just before the refresh. OnCommandRefresh is async void and sets its own
                // wait message before its first await, so the finally below must not clear it. The
                // refresh's own finally clears it when loading ends.
                refreshStarted = true;
                OnCommandRefresh(null);
                this.Focus();
            }
            catch (System.Exception ex)
            {
                Model.ShowMessage(ex, "获取数据失败、", IconType.Error);
            }
            finally
            {
                if (!refreshStarted)
                {
                    Model.WaitMessage = null;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void OnCommandRefresh(object obj)
        {
            try
            {
                Model.Message = "正在获取数据";
                Model.MessageLevel = IconType.Info;
                // The blocking wait message appears only on the first load, while Items is still
                // null. Later refreshes keep the grid visible and report progress through Message.
                Model.WaitMessage = Model.Items == null ? "正在获取数据" : null;
                var arr = await YkInStockRecApi.ListForFenXi(DrugStockId);
                Model.Items = new System.Collections.ObjectModel.ObservableCollection<object>(arr);
                Model.ShowMessage(string.Format("加载完成，共{0}条数据", arr.Count));
            }
            catch (System.Exception ex)
            {
                Model.ShowMessage(ex);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandDetail(object obj)
        {
            // The callback runs with the selected row. Id is read through dynamic, so it resolves
            // at run time against whatever type ListForFenXi returned.
            Model.ConfirmSelectedItem(item =>
            {
                var fragment = new YaoPinRuKuFragment(((dynamic)item).Id, ViewMode.View);
                this.FragmentStackPush(new FragmentHolder(fragment, true));
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandPrint(object obj)
        {
            Model.ShowMessage("演示环境禁止打印", IconType.Warning);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandExcel(object obj)
        {
            // Exports the rows and columns of Grid, using the given report title.
            ExcelExport.ExportExcel(this, Grid, "药品入库单分析报表");
        }
    }
}
