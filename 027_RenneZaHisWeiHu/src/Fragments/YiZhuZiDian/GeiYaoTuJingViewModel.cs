/*
 * Backs a maintenance screen for drug-administration routes (给药途径) and the items bound to each
 * route. InitData fills the fixed lookup dictionaries and waits for the local cache. It then
 * merges two cached order lists into OpenYiZhuDatas and calls LoadDrugWayDatas. That load sets
 * GyDrugWayRow, whose setter fetches the selected route's binding items through
 * LoadBindTordaVioata. Most commands call the service and then patch the bound collections in
 * place. New binding rows stay local, flagged IsDbData false, until CommandBindingSave posts them
 * and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.DocView;
using RenneZa.Common.Util;
using System.Data;
using RenneZa.Common.Constant;
using System.Collections.ObjectModel;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs.YiZhuZiDian;
using RenneZa.His.Models;
using System.Linq;
using RenneZa.His.Common.Util;
using Renneza.Service.Client;
using RenneZa.His.Common;
using Renneza.Service.Client.Data;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    public class GeiYaoTuJingViewModel : ListViewModel<System.Dynamic.ExpandoObject>
    {
        #region fragment 初始化数据

        /// <summary>
        /// Host fragment set by the owner; CommandAdd (through ParentFragment) and CommandUpdate
        /// both dereference it, so it must be assigned before either runs.
        /// </summary>
        private FragmentList _fragment;

        public FragmentList Fragment
        {
            get { return _fragment; }
            set { _fragment = value; }
        }

        /// <summary>
        /// 给药途径 数据源
        /// </summary>
        public ObservableCollection<GyDrugWay> GyDrugWayDatas
        {
            get { return GetValue() as ObservableCollection<GyDrugWay>; }
            set { SetValue(value); }
        }

        /// <summary>
        /// Selecting a non-null route reloads its binding items from the service; setting null
        /// leaves BindingItemDatas holding the previous route's rows.
        /// </summary>
        public GyDrugWay GyDrugWayRow
        {
            get { return GetValue() as GyDrugWay; }
            set
            {
                SetValue(value);

                if (value != null)
                {
                    LoadBindTordaVioata();
                }
            }
        }

        /// <summary>
        /// 单据类型 数据源
        /// </summary>
        public Dictionary<object, object> DanJuTypeDatas
        {
            get { return GetValue() as Dictionary<object, object>; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 使用方法 数据源
        /// </summary>
        public Dictionary<object, object> DrugWayTypeDatas
        {
            get { return GetValue() as Dictionary<object, object>; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 使用范围 数据源
        /// </summary>
        public Dictionary<object, object> UseRangeDatas
        {
            get { return GetValue() as Dictionary<object, object>; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 项目类型 数据源
        /// </summary>
        public Dictionary<object, object> ItemTypeDatas
        {
            get { return GetValue() as Dictionary<object, object>; }
            set { SetValue(value); }
        }

        public ObservableCollection<DrugWayBindingItem> BindingItemDatas
        {
            get { return GetValue() as ObservableCollection<DrugWayBindingItem>; }
            set { SetValue(value); }
        }

        /// <summary>
        /// The setter runs OpeningBindingItemName on every assignment, so selecting a binding row
        /// refreshes OpenFareViewDatas to match that row's ItemType; a null value returns early
        /// there.
        /// </summary>
        public DrugWayBindingItem BindingItem
        {
            get { return GetValue() as DrugWayBindingItem; }
            set
            {
                SetValue(value);

                OpeningBindingItemName();
            }
        }

        public List<object> OpenFareViewDatas
        {
            get { return GetValue() as List<object>; }
            set { SetValue(value); }
        }

        /// <summary>
        /// Holds the merged cache rows whose wpbm is "YZ" or "FY"; it stays unassigned if
        /// InitData's merge throws, and OpeningBindingItemName casts it to List&lt;dynamic&gt;.
        /// </summary>
        private List<object> openYiZhuDatas;

        public List<object> OpenYiZhuDatas { get => openYiZhuDatas; set => openYiZhuDatas = value; }

        /// <summary>
        /// async void, so callers cannot await it; the lookup dictionaries are set synchronously,
        /// before the first await.
        /// </summary>
        public async void InitData()
        {
            DanJuTypeDatas = new Dictionary<object, object> { { "1", "门诊单据" }, { "2", "住院单据" }, { "3", "P+单据" }, { "4", "医技单据" }, { "5", "临床路径" } };
            DrugWayTypeDatas = new Dictionary<object, object> { { "0", "全部" }, { "1", "门诊" } };
            UseRangeDatas = new Dictionary<object, object> { { "0", "全部" }, { "1", "门诊" }, { "2", "住院" } };
            ItemTypeDatas = new Dictionary<object, object> { { "0", "医嘱" }, { "1", "费用" } };

            // Starts with an empty collection so the binding grid has a source before any route is
            // selected.
            BindingItemDatas = new ObservableCollection<DrugWayBindingItem> { };

            // The cache must be loaded before YiZhuDatas is read; the Loading indicator is handed
            // to the wait.
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);

            try
            {
                // Begins with cache set "1", keeping only rows whose wpbm is "YZ" or "FY".
                List<dynamic> yiZhuDatas = ((List<dynamic>)HisLocalCacheUtil.YiZhuDatas("1")).FindAll((a) => "YZ".Equals(a.wpbm) || "FY".Equals(a.wpbm));

                // Rows from set "2" are appended only when their id is not already present, so set
                // "1" wins on duplicates: set 1 {A,B} plus set 2 {B,C} gives A, B (from set 1), C.
                foreach (var item in ((List<dynamic>)HisLocalCacheUtil.YiZhuDatas("2")).FindAll((a) => "YZ".Equals(a.wpbm) || "FY".Equals(a.wpbm)))
                {
                    string id = item.id;
                    dynamic yiZhuRow = yiZhuDatas.FirstOrDefault((a) => a != null && id.Equals(a.id));

                    if (yiZhuRow == null)
                    {
                        yiZhuDatas.Add(item);
                    }
                }

                // OrderBy is stable, so rows with the same wpbm keep their merged order.
                OpenYiZhuDatas = new List<object>(yiZhuDatas.OrderBy((a) => a.wpbm));
            }
            catch (Exception ex)
            {
                // A failure here is only written to the console, and the route list below is still
                // loaded.
                Console.WriteLine(ex.Message);
            }
            LoadDrugWayDatas();
        }

        /// <summary>
        /// async void; Loading is hidden in finally, so it also closes on the early return after a
        /// null result.
        /// </summary>
        public async void LoadDrugWayDatas()
        {
            try
            {
                Loading?.Show();

                List<GyDrugWay> rows = await ServiceRequestV2.Get("GetDrugWayDatas")
                    .RequestList<GyDrugWay>("page");

                // A null result keeps the previously shown route list and selection.
                if (rows == null)
                {
                    WdWinUtils.Alert(Messager, "加载失败", IconType.Warning);
                    return;
                }

                // The second OrderBy replaces the first as the primary key, and its stability
                // leaves OrderId as the tie-breaker: (B,1),(A,2),(A,1) becomes (A,1),(A,2),(B,1).
                var sortRows = rows.OrderBy(row => row.OrderId).OrderBy(row => row.ItemCode);

                GyDrugWayDatas = new ObservableCollection<GyDrugWay>(sortRows);
                // This takes the first row in the order the service returned, not the sorted
                // order. Setting it also triggers LoadBindTordaVioata.
                GyDrugWayRow = rows?.Count > 0 ? rows[0] : null;
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        #endregion fragment 初始化数据

        #region 事件
        /// <summary>
        /// Each read returns a new command; the batch fragment is pushed on the parent's stack, and
        /// its SubmitAction reloads the whole route list.
        /// </summary>
        public ICommand CommandAdd
        {
            get
            {
                return new ActionCommand((obj) =>
                {
                    BatchEnableWayFragment fragment = new BatchEnableWayFragment();
                    fragment.Model.SubmitAction = () => { LoadDrugWayDatas(); };

                    Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));
                });
            }
        }
        /// <summary>
        /// The fragment receives TransExp&lt;GyDrugWay,GyDrugWay&gt;.Trans of the selected row;
        /// ActionTask receives the edited row when the user submits.
        /// </summary>
        public ICommand CommandUpdate
        {
            get
            {
                return new ActionCommand((obj) =>
                {
                    GyDrugWay drugWayRow = GyDrugWayRow;

                    AddOrModifyGeiYaoTuJingFragment fragment = new AddOrModifyGeiYaoTuJingFragment(TransExp<GyDrugWay, GyDrugWay>.Trans(drugWayRow));
                    fragment.Model.Title = "修改给药途径";
                    fragment.ActionTask = async (row) =>
                    {
                        // Unit and ZyBill are checked by throwing before any request is sent, so a
                        // missing value never reaches the service.
                        int? unit = row.Unit ?? throw new Exception("请选择单位");
                        if (string.IsNullOrEmpty(row.ZyBill)) { throw new Exception("请输入住院单据设定"); }

                        await ServiceRequestV2.Post("UpdateGyDrugWayDatas")
                            .Add("itemCode", row.ItemCode)
                            .Add("mzZyFlag", row.MzZyFlag)
                            .Add("unit", row.Unit)
                            .Add("zyBill", row.ZyBill)
                            .Add("gyType", row.GyType)
                            .Add("orderId", row.OrderId)
                            .RequestAsync();

                        // The edited row replaces, at the same position, the row that was selected
                        // when the command ran, and only after the update request returns.
                        int index = GyDrugWayDatas.IndexOf(drugWayRow);
                        GyDrugWayDatas[index] = row;
                        WdWinUtils.Alert(Messager, "操作成功", IconType.Success);
                    };

                    Fragment.FragmentStackPush(new FragmentHolder(fragment));
                });
            }
        }

        /// <summary>
        /// A missing selection is turned into an exception so its message shows in the same warning
        /// alert as a service failure.
        /// </summary>
        public ICommand CommandDel
        {
            get
            {
                return new ActionCommand(async (obj) =>
                {
                    try
                    {
                        GyDrugWay row = GyDrugWayRow ?? throw new Exception("请选择要删除的行");

                        if (!WdWinUtils.WinConfirm("确定删除？")) { return; }

                        await ServiceRequestV2.Post("DeleteGyDrugWayDatas")
                            .Add("itemCode", row.ItemCode)
                            .RequestAsync();

                        WdWinUtils.Alert(Messager, "操作成功", IconType.Success);
                        // The row leaves the grid only after the delete request has completed.
                        GyDrugWayDatas.Remove(row);
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert(Messager, ex.Message, IconType.Warning);
                    }
                });
            }
        }

        public ICommand CommandRefresh
        {
            get
            {
                return new ActionCommand((obj) =>
                {
                    LoadDrugWayDatas();
                });
            }
        }
        /// <summary>
        /// Reads GyDrugWayRow at call time; replacing the collection discards any unsaved local
        /// binding rows.
        /// </summary>
        public async void LoadBindTordaVioata()
        {
            try
            {
                GyDrugWay drugWayRow = GyDrugWayRow;
                if (drugWayRow == null)
                {
                    WdWinUtils.Alert(Messager, "请选择一种药物使用方式", IconType.Warning);
                    return;
                }

                List<DrugWayBindingItem> rows = await ServiceRequestV2.Get("GetBindingItemDatas")
                    .Arg("itemCode", drugWayRow.ItemCode)
                    .RequestList<DrugWayBindingItem>("page");

                if (rows == null)
                {
                    WdWinUtils.Alert(Messager, "加载失败", IconType.Warning);
                    return;
                }

                // Server rows are flagged IsDbData so CommandBindingSave skips them and
                // CommandBindingDel deletes them remotely by Id.
                rows.ForEach((item) => item.IsDbData = true);
                BindingItemDatas = new ObservableCollection<DrugWayBindingItem>(rows);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, "操作失败" + ex.Message, IconType.Warning);
            }
        }

        /// <summary>
        /// Does nothing without a selected route; otherwise appends a local row of ItemType 0 with
        /// quantity 1 and all three edit columns visible.
        /// </summary>
        public ICommand CommandBindingAdd
        {
            get
            {
                return new ActionCommand((obj) =>
                {
                    GyDrugWay drugWayRow = GyDrugWayRow;
                    int count = 1;

                    if (drugWayRow == null) { return; }

                    DrugWayBindingItem item = new DrugWayBindingItem()
                    {
                        ItemType = 0,
                        Quantity = count,

                        IsDbData = false,
                        ItemTypeVis = true,
                        ItemNameVis = true,
                        QuantityVis = true,
                    };

                    BindingItemDatas.Add(item);
                    // Selecting the new row through the setter runs OpeningBindingItemName, which
                    // loads the "YZ" candidates for type 0.
                    BindingItem = item;
                });
            }
        }

        public ICommand CommandOpeningBindingItem
        {
            get
            {
                return new ActionCommand((obj) =>
                {
                    OpeningBindingItemName();
                });
            }
        }

        /// <summary>
        /// Chooses the search-box candidates for the selected binding row and styles its name
        /// column with the country-info flag and ModuleId.
        /// </summary>
        private void OpeningBindingItemName()
        {
            DrugWayBindingItem item = this.BindingItem;
            if (item == null) { return; }

            string tipStr = "";
            // ItemType 0 gives "YZ" rows with tip 医嘱, and 1 gives "FY" rows with tip 费用; any other
            // value leaves OpenFareViewDatas unchanged and the tip empty.
            if (item.ItemType == 0)
            {
                OpenFareViewDatas = ((List<dynamic>)OpenYiZhuDatas).FindAll((a) => "YZ".Equals(a.wpbm));
                tipStr = "医嘱";
            }
            else if (item.ItemType == 1)
            {
                OpenFareViewDatas = ((List<dynamic>)OpenYiZhuDatas).FindAll((a) => "FY".Equals(a.wpbm));
                tipStr = "费用";
            }

            SearchBoxColumnStyleUtils.YzNameItemStyle(item, tipStr, RenneZa.His.Common.His.his.IsShowCountryInfo, ModuleId);
        }

        public ICommand CommandBindingSave
        {
            get
            {
                return new ActionCommand(async (obj) =>
                {
                    try
                    {
                        var bindingItems = BindingItemDatas;
                        if (bindingItems == null || bindingItems.Count == 0) { return; }

                        // Only new rows with both ItemCode and ItemName filled are sent;
                        // half-filled local rows are skipped.
                        List<DrugWayBindingItem> rows = bindingItems.ToList().FindAll((item) => { return !item.IsDbData && !string.IsNullOrEmpty(item.ItemCode) && !string.IsNullOrEmpty(item.ItemName); });

                        if (rows == null || rows.Count == 0) { WdWinUtils.Alert(Messager, "请添加内容可以保存了!", IconType.Warning); return; }

                        List<object> rowDatas = new List<object>();
                        foreach (var item in rows)
                        {
                            // Maps each row to the service's field names: itemCode is the route's
                            // code, extCode1 and extStr1 carry the bound item's code and name, and
                            // decimal0 carries the quantity. For example, route R with YZ item X,
                            // name N and quantity 1 is sent as {itemCode:R, itemType:0,
                            // extCode1:X, extStr1:N, decimal0:1}.
                            dynamic row = new System.Dynamic.ExpandoObject();
                            row.itemCode = GyDrugWayRow.ItemCode;
                            row.itemType = item.ItemType;
                            row.extCode1 = item.ItemCode;
                            row.extStr1 = item.ItemName;
                            row.decimal0 = item.Quantity;

                            rowDatas.Add(row);
                        }

                        await ServiceRequestV2.Post("SaveBindingItemDatas").Json()
                            .Add("dataList", rowDatas)
                            .RequestAsync();

                        WdWinUtils.Alert(Messager, "保存成功", IconType.Success);
                        // Reloading returns the saved rows with IsDbData true and their Ids, and
                        // drops the skipped incomplete local rows.
                        LoadBindTordaVioata();
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert(Messager, "保存失败!" + ex.Message, IconType.Warning);
                    }
                });
            }
        }

        public ICommand CommandBindingDel
        {
            get
            {
                return new ActionCommand(async (obj) =>
                {
                    try
                    {
                        DrugWayBindingItem item = this.BindingItem;
                        if (item == null)
                        {
                            WdWinUtils.Alert(Messager, "请选择要移除的项", IconType.Warning);
                            return;
                        }
                        // The confirm text follows ItemType: 0 shows 医嘱 and every other value
                        // shows 费用.
                        if (!WdWinUtils.WinConfirm("确定要移除" + (item.ItemType == 0 ? "医嘱" : "费用"))) { return; }

                        var collect = BindingItemDatas;
                        // Rows never saved are removed locally without a request.
                        if (item.IsDbData == false)
                        {
                            collect.Remove(item);
                            return;
                        }

                        // Saved rows are deleted by Id and leave the grid only after the request
                        // completes.
                        await ServiceRequestV2.Post("DeleteBindingItemDatas")
                            .Add("id", item.Id)
                            .RequestAsync();

                        WdWinUtils.Alert(Messager, "操作成功", IconType.Success);
                        collect.Remove(item);
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert(Messager, "操作失败: " + ex.Message, IconType.Warning);
                    }
                });
            }
        }
        /// <summary>
        /// Reloads the binding items for the currently selected route; without a selection it shows
        /// a warning instead.
        /// </summary>
        public ICommand CommandBindingRefresh
        {
            get
            {
                return new ActionCommand((obj) =>
                {
                    LoadBindTordaVioata();
                });
            }
        }

        #endregion
    }
}
