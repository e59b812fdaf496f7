/*
 * Maintains the dictionary of drug administration routes. The view model loads undeleted GyDrugWay
 * rows from the service, and its add, edit, save, cancel and refresh commands drive a single form.
 * optType records the pending operation alongside IsAddOrEdit, so Add or Update must run before
 * Save does anything. After a successful post, the local collection is patched rather than
 * reloaded. The fragment class sets module id 201007 and calls InitData when it loads.
 */
using Renneza.Service.Client;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    public class GeiYaoTuJingBaseViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Pending operation: 0 none, 1 insert, 2 update. Save acts only on 1 or 2 and resets it to
        /// 0 afterwards, as Cancle does.
        /// </summary>
        private int optType = 0;
        public bool IsAddOrEdit { get => GetBool(); set => SetValue(value); }
        public ObservableCollection<GyDrugWay> GyDrugWayDatas { get => (ObservableCollection<GyDrugWay>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Choosing a row also replaces GyDrugWayShow with the result of TransExp.Trans on that
        /// row, so the form value is derived anew on each selection. Save posts GyDrugWayShow, not
        /// the row.
        /// </summary>
        public GyDrugWay GyDrugWayRow { get => (GyDrugWay)GetValue(); set { SetValue(value); GyDrugWayShow = Renneza.Service.Client.Data.TransExp<GyDrugWay, GyDrugWay>.Trans(value); } }
        public GyDrugWay GyDrugWayShow { get => (GyDrugWay)GetValue(); set => SetValue(value); }
        public Dictionary<Object, Object> UseRangeDatas { get => (Dictionary<Object, Object>)GetValue(); set => SetValue(value); }
        public Dictionary<Object, Object> DanJuTypeDatas { get => (Dictionary<Object, Object>)GetValue(); set => SetValue(value); }
        public Dictionary<Object, Object> DrugWayTypeDatas { get => (Dictionary<Object, Object>)GetValue(); set => SetValue(value); }
        public ICommand CommandAdd { get => new ActionCommand(Add); }
        public ICommand CommandUpdate { get => new ActionCommand(Update); }
        public ICommand CommandSave { get => new ActionCommand(Save); }
        public ICommand CommandCancle { get => new ActionCommand(Cancle); }
        public ICommand CommandRefresh { get => new ActionCommand(Refresh); }
        public void InitData()
        {
            try
            {
                Loading?.Show();
                // Fixed lookup tables keyed by code strings; only these keys have labels.
                DanJuTypeDatas = new Dictionary<Object, Object>() { { "0", "西药" }, { "1", "中药" }, { "2", "中成药" }, { "3", "材料" }, { "4", "服务" } };
                DrugWayTypeDatas = new Dictionary<Object, Object>() { { "2", "口服" }, { "0", "静脉滴注" } };
                UseRangeDatas = new Dictionary<Object, Object>() { { "2", "住院/门诊" }, { "0", "住院病人" }, { "1", "门诊病人" } };
                GyDrugWayDatas = new ObservableCollection<GyDrugWay>();
                LoadDrugWayData();
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Info);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void LoadDrugWayData()
        {
            try
            {
                Loading?.Show();
                List<GyDrugWay> gyDrugWays = await ServiceRequestV2.Get("Syncretic/YzDict/GyDrugWay/Select")
                    .Arg("DelFlags", 0).RequestList<GyDrugWay>();
                // A null or empty reply counts as failure and is shown as an alert, leaving the
                // previous collection in place.
                if ((gyDrugWays?.Count ?? 0) == 0) throw new Exception("医嘱给药途径数据请求失败！");

                // Numeric sort on ItemCode, so "2" precedes "10". A code that isn't an integer
                // throws and lands in the catch alert.
                var tables = gyDrugWays.OrderBy(a => Int32.Parse(a.ItemCode));
                // A new collection is assigned instead of clearing the old one, so Save's later
                // Add or replace works on the list from the last load.
                GyDrugWayDatas = new ObservableCollection<GyDrugWay>(tables);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Info);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private void Add(object obj)
        {
            // Starts from a blank record so the selected row's values aren't carried into the
            // insert.
            GyDrugWayShow = new GyDrugWay();
            IsAddOrEdit = true;
            optType = 1;
        }

        private void Update(object obj)
        {
            // Editing needs a selection; the form keeps the value derived when that row was
            // selected.
            if (GyDrugWayRow == null)
            {
                WdWinUtils.Alert(Messager, "请先选择一行数据！", IconType.Info);
                return;
            }
            IsAddOrEdit = true;
            optType = 2;
        }

        private async void Save(object obj)
        {
            try
            {
                if (IsAddOrEdit && optType >= 1 && optType <= 2)
                {
                    GyDrugWay gyDrugWay = GyDrugWayShow;

                    // TryParse leaves 0 on failure, so empty, non-numeric and literal 0 codes are
                    // all rejected; "12" gives 12 and passes.
                    Int32.TryParse(gyDrugWay.ItemCode, out int itemCode);
                    if (itemCode == 0)
                    {
                        WdWinUtils.Alert("请输入项目编码！");
                        return;
                    }

                    // optType chooses the endpoint: 1 posts to Insert, 2 to Update. A failing
                    // request throws to the catch, so IsAddOrEdit and optType stay set and the
                    // form remains open.
                    await ServiceRequestV2.Post("Syncretic/YzDict/GyDrugWay/" + (optType == 1 ? "Insert" : "Update"))
                        .AddDataValues(gyDrugWay).RequestAsync("保存成功");

                    ObservableCollection<GyDrugWay> ssDataVs = GyDrugWayDatas;
                    if (optType == 2)
                    {
                        GyDrugWay temp = GyDrugWayRow;
                        // The edited object takes the selected row's position in the list, keeping
                        // the order from the last load.
                        int index = ssDataVs.IndexOf(temp);
                        ssDataVs[index] = gyDrugWay;
                        WdWinUtils.Alert(Messager, "修改数据成功！", IconType.Success);
                    }
                    else
                    {
                        // New records are appended at the end, so they sit outside the numeric
                        // order until the next load.
                        ssDataVs.Add(gyDrugWay);
                        WdWinUtils.Alert(Messager, "新增数据成功！", IconType.Success);
                    }
                    IsAddOrEdit = false;
                    optType = 0;
                    gyDrugWay = null;
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Info);
            }
        }

        private void Cancle(object obj)
        {
            IsAddOrEdit = false;
            optType = 0;
        }

        private void Refresh(object obj)
        {
            // Reloads from the service without touching IsAddOrEdit or optType, so a pending edit
            // stays open.
            LoadDrugWayData();
        }

    }
    /// <summary>
    /// GeiYaoTuJingBaseFragment.xaml 的交互逻辑
    /// </summary>
    public partial class GeiYaoTuJingBaseFragment : FragmentList
    {
        public static int MODULE_ID = 201007;

        public GeiYaoTuJingBaseFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        private void FragmentList_Loaded(object sender, RoutedEventArgs e)
        {
            Model.InitData();
        }
    }
}
