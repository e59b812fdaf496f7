/*
 * Backs the editor for a nursing fare template, made of header fields (name, indication, use
 * range) and a list of fee rows. InitDatas must run first: it fills the lookup dictionaries, the
 * template header and rows, caches the allowed items in yiZhuDatas, and creates the commands. The
 * user then adds, removes and edits rows. Picking an item copies its code, price and receiving
 * department into the current row. Changing the quantity recomputes the fee. SaveTemplateDatas
 * checks every row, stamps header fields onto it and posts all rows together with deleteNos, the
 * serial numbers of removed saved rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public class FareTemplateEditModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Row last assigned through FareInfoRow; kept only so its IsFareRowEdit can be switched
        /// off when another row is selected.
        /// </summary>
        ZyDictNurseCostModelExt PreSelectFareRow;

        /// <summary>
        /// Items allowed on this screen, filtered once in InitDatas to ItemClass 11–15; every
        /// FareItemDatas list is taken from it, and it stays null if the cache returned null.
        /// </summary>
        List<object> yiZhuDatas;
        /// <summary>
        /// Grows on each removal of a row that has a SerialNo and is sent with the save only when
        /// non-empty.
        /// </summary>
        List<string> deleteNos = new List<string>();

        public ZyDictNurseCostModel TemplateInfo
        {
            get { return (ZyDictNurseCostModel)GetValue("TemplateInfo"); }
            set { SetValue(value, "TemplateInfo"); }
        }

        public Dictionary<object, object> UseRangeDatas
        {
            get { return (Dictionary<object, object>)GetValue("UseRangeDatas"); }
            set { SetValue(value, "UseRangeDatas"); }
        }

        public ObservableCollection<ZyDictNurseCostModelExt> FareInfoDatas
        {
            get { return (ObservableCollection<ZyDictNurseCostModelExt>)GetValue("FareInfoDatas"); }
            set { SetValue(value, "FareInfoDatas"); }
        }

        public ZyDictNurseCostModelExt FareInfoRow
        {
            get { return (ZyDictNurseCostModelExt)GetValue("FareInfoRow"); }
            set
            {
                // Null is ignored, so the selection can never be cleared through this setter and
                // the previous row keeps its edit flag.
                if (value == null)
                    return;
                if (PreSelectFareRow != null)
                    PreSelectFareRow.IsFareRowEdit = false;
                value.IsFareRowEdit = true;
                SetValue(value, "FareInfoRow");
                // Passing "" instead of null makes ItemTypeSelectChanged keep the row's item
                // fields and only refresh Flag and the item list for the row's type.
                ItemTypeSelectChanged("");
                PreSelectFareRow = value;
            }
        }

        /// <summary>
        /// Write-only: the search box pushes the picked item here, and it is handled at once by
        /// FareItemSelectedChanged.
        /// </summary>
        public dynamic FareSeachRow
        {
            set
            {
                FareItemSelectedChanged(value);
            }
        }

        public Dictionary<object, object> BabyYzDatas
        {
            get { return (Dictionary<object, object>)GetValue("BabyYzDatas"); }
            set { SetValue(value, "BabyYzDatas"); }
        }

        public Dictionary<object, object> ReceiveDeptDatas
        {
            get { return (Dictionary<object, object>)GetValue("ReceiveDeptDatas"); }
            set { SetValue(value, "ReceiveDeptDatas"); }
        }

        public Dictionary<object, object> ItemTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue("ItemTypeDatas"); }
            set { SetValue(value, "ItemTypeDatas"); }
        }

        public bool FragmentInitFocus
        {
            get { return GetBool("FragmentInitFocus"); }
            set { SetValue(value, "FragmentInitFocus"); }
        }

        public string NameItemStyle
        {
            get { return GetString("NameItemStyle"); }
            set { SetValue(value, "NameItemStyle"); }
        }

        public List<object> FareItemDatas
        {
            get { return (List<object>)GetValue("FareItemDatas"); }
            set { SetValue(value, "FareItemDatas"); }
        }

        public ICommand CommandNewFareRow
        {
            get { return (ICommand)GetValue("CommandNewFareRow"); }
            set { SetValue(value, "CommandNewFareRow"); }
        }

        public ICommand CommandRemoveNewFareRow
        {
            get { return (ICommand)GetValue("CommandRemoveNewFareRow"); }
            set { SetValue(value, "CommandRemoveNewFareRow"); }
        }

        public ICommand CommandSaveTemplate
        {
            get { return (ICommand)GetValue("CommandSaveTemplate"); }
            set { SetValue(value, "CommandSaveTemplate"); }
        }

        public ICommand CommandItemTypeChanged
        {
            get { return (ICommand)GetValue("CommandItemTypeChanged"); }
            set { SetValue(value, "CommandItemTypeChanged"); }
        }

        public ICommand CommandBabyLostFocus
        {
            get { return (ICommand)GetValue("CommandBabyLostFocus"); }
            set { SetValue(value, "CommandBabyLostFocus"); }
        }

        public ICommand CommandCountChanged
        {
            get { return (ICommand)GetValue("CommandCountChanged"); }
            set { SetValue(value, "CommandCountChanged"); }
        }

        public void InitDatas(ZyDictNurseCostModel template, List<ZyDictNurseCostModelExt> fareDatas)
        {
            // Any exception is swallowed, so a failure partway leaves the later properties and
            // commands unset while the loading indicator is still hidden in finally.
            try
            {
                Loading?.Show();
                this.Title = "模版编辑";
                FragmentInitFocus = true;

                BabyYzDatas = ZhuYuanUtils.BabyYzDatas;
                UseRangeDatas = new Dictionary<object, object>()
                {
                    { "0", "患者本人用" },
                    { "1", "患者父母用" },
                    { "2", "患者其他用" }
                };

                TemplateInfo = template;

                ItemTypeDatas = new Dictionary<object, object>()
                {
                    {"1","药品" },
                    {"0","诊疗项目" },
                    {"2","手麻" },
                    {"3","全部" }
                };
                var deptDatas = HisLocalCacheUtil.DepartmentDatas(false);
                // Keys are ItemCode strings; a duplicate code makes ToDictionary throw, which the
                // empty catch hides and which skips everything after it.
                ReceiveDeptDatas = deptDatas?.ToDictionary(k => ((dynamic)k).ItemCode.ToString(), v => ((dynamic)v).ItemName);
                // Rows start out of edit mode; a row whose RecDept is missing from the dictionary
                // keeps whatever RecDeptName it already had.
                foreach (var item in fareDatas)
                {
                    item.IsFareRowEdit = false;
                    if (item.RecDept != null && ReceiveDeptDatas != null && ReceiveDeptDatas.TryGetValue(item.RecDept, out var deptName))
                        item.RecDeptName = deptName;
                }
                FareInfoDatas = new ObservableCollection<ZyDictNurseCostModelExt>(fareDatas);

                dynamic rowData = new ExpandoObject();
                // This scratch object exists only to read back the ItemNameStyle computed for the
                // ItemName column.
                SearchBoxColumnStyleUtils.YzNameItemStyle(rowData, "ItemName", false, ModuleId);
                NameItemStyle = rowData.ItemNameStyle;
                var itemDatas = HisLocalCacheUtil.YiZhuDatas("2");
                // Only these five ItemClass values are kept; they are exactly the classes that
                // ItemTypeSelectChanged splits by type.
                yiZhuDatas = itemDatas?.FindAll(a => string.Equals("11", ((dynamic)a).ItemClass)
                    || string.Equals("15", ((dynamic)a).ItemClass)
                    || string.Equals("14", ((dynamic)a).ItemClass)
                    || string.Equals("12", ((dynamic)a).ItemClass)
                    || string.Equals("13", ((dynamic)a).ItemClass));
                CommandNewFareRow = new ActionCommand(AddFareDataRow);
                CommandRemoveNewFareRow = new ActionCommand(RemoveNewFareRow);
                CommandItemTypeChanged = new ActionCommand(ItemTypeSelectChanged);
                // Adding a row automatically is tied to leaving the baby field, via NextAddRow.
                CommandBabyLostFocus = new ActionCommand(NextAddRow);
                CommandCountChanged = new ActionCommand(FareCountChanged);
            }
            catch (Exception)
            {
            }
            finally
            {
                Loading?.Hide();
            }
        }

        void AddFareDataRow(object obj)
        {
            // ItemType is left unset, so while it is empty the FareInfoRow setter's call to
            // ItemTypeSelectChanged returns early and the full list assigned below stays in place.
            ZyDictNurseCostModelExt emptyRowData = new ZyDictNurseCostModelExt();
            ClearRowData(emptyRowData);
            emptyRowData.IsFareRowEdit = true;
            emptyRowData.ProjectNameFocus = true;
            emptyRowData.Flag = "1";
            emptyRowData.IsBaby = "0";
            FareItemDatas = yiZhuDatas;
            FareInfoDatas.Add(emptyRowData);
            FareInfoRow = emptyRowData;
        }

        /// <summary>
        /// 选择项目类型
        /// </summary>
        /// <param name="obj"></param>
        void ItemTypeSelectChanged(object obj)
        {
            // A null argument clears the row's item fields before the list is refreshed. For
            // example, ItemType "1" sets Flag "1" and offers ItemClass 12 and 13. Type "3" or any
            // other value offers the full list and leaves Flag unchanged.
            var nowFareRow = FareInfoRow;
            if (null == nowFareRow || string.IsNullOrEmpty(nowFareRow.ItemType))
                return;
            if (null == obj)
                ClearRowData(nowFareRow);
            if ("0".Equals(nowFareRow.ItemType))
            {
                nowFareRow.Flag = "0";
                FareItemDatas = yiZhuDatas?.FindAll(a => string.Equals("14", ((dynamic)a).ItemClass));
            }
            else if ("1".Equals(nowFareRow.ItemType))
            {
                nowFareRow.Flag = "1";
                FareItemDatas = yiZhuDatas?.FindAll(a => string.Equals("12", ((dynamic)a).ItemClass) || string.Equals("13", ((dynamic)a).ItemClass));
            }
            else if ("2".Equals(nowFareRow.ItemType))
            {
                nowFareRow.Flag = "0";
                FareItemDatas = yiZhuDatas?.FindAll(a => string.Equals("11", ((dynamic)a).ItemClass) || string.Equals("15", ((dynamic)a).ItemClass));
            }
            else
                FareItemDatas = yiZhuDatas;
        }

        /// <summary>
        /// 选择费用后，自动给予相关费用数据项
        /// </summary>
        /// <param name="rowData"></param>
        void FareItemSelectedChanged(dynamic rowData)
        {
            // ItemClass sets ItemType and Flag: 14 gives "0"/"0", 12 gives "1"/"1", and 11 or 15
            // gives "2"/"1". Class 13 skips this mapping and the duplicate check and goes straight
            // to copying.
            var nowFareRow = FareInfoRow;

            if (null == nowFareRow)
                return;

            if (null == rowData)
                return;

            // The index lets a row pick its own current item again; only a match in a different
            // row counts as a duplicate.
            var preFareRowIndex = FareInfoDatas.IndexOf(nowFareRow);

            if (string.Equals("14", rowData.ItemClass))
            {
                nowFareRow.ItemType = "0";
                nowFareRow.Flag = "0";
                var conflictRow = FareInfoDatas.FirstOrDefault(a => string.Equals(a.ItemCode, rowData.ItemCode));
                if (null != conflictRow && FareInfoDatas.IndexOf(conflictRow) != preFareRowIndex)
                {
                    // On a duplicate, ItemType and Flag have already been changed above, but the
                    // item fields stay as they were.
                    Messager?.Warning($"【{rowData.ItemName}】已经存在，请勿重复选择");
                    return;
                }
            }
            else if (string.Equals("12", rowData.ItemClass))
            {
                nowFareRow.ItemType = "1";
                nowFareRow.Flag = "1";
                var conflictRow = FareInfoDatas.FirstOrDefault(a => string.Equals(a.ItemCode, rowData.ItemCode));
                if (null != conflictRow && FareInfoDatas.IndexOf(conflictRow) != preFareRowIndex)
                {
                    Messager?.Warning($"【{rowData.ItemName}】已经存在，请勿重复选择");
                    return;
                }
            }
            else if (string.Equals("11", rowData.ItemClass) || string.Equals("15", rowData.ItemClass))
            {
                nowFareRow.ItemType = "2";
                nowFareRow.Flag = "1";
                var conflictRow = FareInfoDatas.FirstOrDefault(a => string.Equals(a.ItemCode, rowData.ItemCode));
                if (null != conflictRow && FareInfoDatas.IndexOf(conflictRow) != preFareRowIndex)
                {
                    Messager?.Warning($"【{rowData.ItemName}】已经存在，请勿重复选择");
                    return;
                }
            }
            nowFareRow.ItemCode = rowData.ItemCode;
            nowFareRow.ItemName = rowData.ItemName;
            nowFareRow.Spec = rowData.Spec;
            nowFareRow.Unit = rowData.Unit;
            nowFareRow.UnitName = rowData.UnitName;
            // Quantity restarts at "0", so CalcPayMoney normally turns Fare into zero, e.g. Price
            // "12.5" gives Fare "0.0000"; Fare keeps the raw price only if Price cannot be parsed.
            nowFareRow.Num = "0";
            nowFareRow.Price = rowData.Price?.ToString();
            nowFareRow.Fare = nowFareRow.Price;
            nowFareRow.RecDept = Convert.ToString(rowData.RecDept);
            // Only ItemClass 12 falls back to the current user's department when the item has no
            // receiving department.
            if (string.Equals("12", rowData.ItemClass) && String.IsNullOrWhiteSpace(nowFareRow.RecDept))
            {
                nowFareRow.RecDept = RenneZa.His.Common.His.his.DepartmentId;
            }
            if (nowFareRow.RecDept != null && ReceiveDeptDatas != null && ReceiveDeptDatas.TryGetValue(nowFareRow.RecDept, out var recDeptName))
                nowFareRow.RecDeptName = recDeptName;
            else
                nowFareRow.RecDeptName = null;
            CalcPayMoney(nowFareRow);
        }

        /// <summary>
        /// Only the item-derived fields are blanked; ItemType, Flag, Num, RecDept, RecDeptName and
        /// IsBaby are left as they are.
        /// </summary>
        void ClearRowData(ZyDictNurseCostModelExt fareRow)
        {
            fareRow.ItemCode = "";
            fareRow.ItemName = "";
            fareRow.Spec = "";
            fareRow.Unit = "";
            fareRow.UnitName = "";
            fareRow.Price = "";
            fareRow.Fare = "";
        }

        /// <summary>
        /// 计算费用总金额
        /// </summary>
        /// <param name="fareRow"></param>
        void CalcPayMoney(ZyDictNurseCostModelExt fareRow)
        {
            try
            {
                // Price is parsed as decimal but Num as int, so "2.5" fails. For example, Price
                // "3.2" with Num "5" gives Fare "16.0000", with F4 fixing four decimals.
                decimal price = decimal.Parse(fareRow.Price);
                decimal count = int.Parse(fareRow.Num);
                decimal payMoney = price * count;
                fareRow.Fare = payMoney.ToString("F4");
            }
            catch
            {
                // Any parse failure, including a null or empty Price, resets the quantity to "0"
                // and leaves Fare unchanged.
                fareRow.Num = "0";
            }
        }

        /// <summary>
        /// 数量发生变化，计算总金额
        /// </summary>
        /// <param name="obj"></param>
        void FareCountChanged(object obj)
        {
            // Assumes a current row; with none, reading Num throws.
            var nowFareRow = FareInfoRow;
            // A non-integer quantity only warns and keeps the bad text, without recomputing Fare.
            if (!int.TryParse(nowFareRow.Num, out int tmp))
            {
                Messager?.Warning("请输入有效数量");
                return;
            }
            CalcPayMoney(nowFareRow);
        }

        void RemoveNewFareRow(object obj)
        {
            var nowFareRow = FareInfoRow;
            if (null == nowFareRow)
                return;
            var nowFareRowIndex = FareInfoDatas.IndexOf(nowFareRow);
            // Rows that were never saved have no SerialNo and simply disappear; saved rows are
            // queued so the server can delete them.
            if (!string.IsNullOrWhiteSpace(nowFareRow.SerialNo))
            {
                deleteNos.Add(nowFareRow.SerialNo);
            }
            FareInfoDatas.Remove(nowFareRow);
            if (FareInfoDatas.Count > 0)
            {
                // Selection moves to the row that slid into the same index, or to the new last
                // row. For example, removing index 2 of 3 rows selects index 1. When the list
                // becomes empty, FareInfoRow still refers to the removed row.
                if (nowFareRowIndex == FareInfoDatas.Count)
                    nowFareRowIndex--;
                FareInfoRow = FareInfoDatas[nowFareRowIndex];
            }
        }

        /// <summary>
        /// 保存数据前，验证每行数据是否合法
        /// </summary>
        bool FareHaveEmptyData(ZyDictNurseCostModelExt fareRow)
        {
            // Row numbers shown to the user are 1-based. Checks run in order and only the first
            // failure is reported.
            string rowHints = $"第{FareInfoDatas.IndexOf(fareRow) + 1}行";
            if (string.IsNullOrEmpty(fareRow.ItemCode))
            {
                WdWinUtils.Alert(rowHints + "费用名称为空", "提示");
                return true;
            }
            if (string.IsNullOrEmpty(fareRow.Price))
            {
                WdWinUtils.Alert(rowHints + "价格为空", "提示");
                return true;
            }
            if (string.IsNullOrEmpty(fareRow.RecDept))
            {
                WdWinUtils.Alert(rowHints + "接受科室为空", "提示");
                return true;
            }
            // Besides validating, this fills a missing baby flag with "0".
            if (string.IsNullOrEmpty(fareRow.IsBaby))
                fareRow.IsBaby = "0";
            return false;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
        internal async System.Threading.Tasks.Task SaveTemplateDatas()
        {
            // Header problems are thrown for the caller to show. A bad row only alerts and
            // returns, so nothing is sent, but rows checked before it already carry the header
            // values.
            var template = TemplateInfo;
            if (string.IsNullOrEmpty(template.ModelName))
                throw new Exception("请输入费用模板名称");
            if (string.IsNullOrEmpty(template.Disease))
                throw new Exception("请选择适应症");
            if (string.IsNullOrEmpty(template.UsePlace))
                throw new Exception("请选择使用范围");

            var costDatas = new List<ZyDictNurseCostModel>();
            foreach (var item in FareInfoDatas)
            {
                if (FareHaveEmptyData(item))
                {
                    return;
                }

                item.ModelName = template.ModelName;
                item.Disease = template.Disease;
                item.UsePlace = template.UsePlace;
                // Department id and name always come from the current user's session, not from the
                // row.
                item.DeptId = RenneZa.His.Common.His.his.DepartmentId;
                item.DeptName = RenneZa.His.Common.His.his.DepartmentName;

                // Each row is added as its base ZyDictNurseCostModel, which the list type
                // requires.
                costDatas.Add(item);
            }
            var request = ServiceRequestV2.Post("/v2/his/zyNurseFareTemplate/UpdateDatas")
                .Json()
                .Add("zyDictNurseCostList", costDatas, true)
                .Add("modelId", template.ModelId);
            if (deleteNos.Count > 0)
            {
                request.Add("deleteNos", deleteNos);
            }
            // A failed request propagates to the caller, so the success alert appears only after
            // the server call completes.
            await request.RequestAsync();

            WdWinUtils.Alert("保存成功", "提示");
        }

        void NextAddRow(object obj)
        {
            // Called when the baby field loses focus. A row is appended only if no row has a blank
            // ItemName and the current row is the last one, so tabbing out of earlier rows adds
            // nothing.
            if (null == FareInfoRow)
                return;
            if (null == FareInfoDatas.ToList().FirstOrDefault(a => string.IsNullOrWhiteSpace(a.ItemName)))
            {
                if (FareInfoDatas.IndexOf(FareInfoRow) == FareInfoDatas.Count - 1)
                    AddFareDataRow(null);
            }
        }
    }
}
