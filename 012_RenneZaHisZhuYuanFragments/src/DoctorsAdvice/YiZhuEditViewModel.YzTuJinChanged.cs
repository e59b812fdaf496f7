/*
 * Handles edits to the current order row (YiZhuEditRow). It derives a row's short type name,
 * filters the opened-order list by category, and switches a row into or out of set (组套) mode. It
 * also reacts to a route (DrugWayCode) change by copying the route to sub-orders and rebuilding
 * the fee rows bound to that route. The shared state is YiZhuEditRow, OpenYiZhuDatas and
 * FareInfoRow, which the bound-fee loop reads right after each AddFareDataRow call.
 */
namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using RenneZa.His.Common;
    using RenneZa.His.Common.Util;
    using RenneZa.His.Models.View;
    using RenneZa.His.Models.Db;
    using RenneZa.His.Common.HisCache;
    using RenneZa.Common;
    using System.Windows.Documents;
    using RenneZa.Controls;
    using ICSharpCode.AvalonEdit.Highlighting;
    using System.Windows.Threading;
    using System.Windows.Interop;
    using RenneZa.His.Models;
    using RenneZa.Common.Fragments;
    using RenneZa.Lis.Udp;
    using RenneZa.Lis.Agreement;
    using RenneZa.Emr.Models;
    using Microsoft.Win32;

    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 获取YzType文本
        /// </summary>
        /// <param name="rowData"></param>
        /// <returns></returns>
        private string RowTypeName(PatientYiZhuRec rowData)
        {
            // An empty string is returned when the YiZhuItemType lookup or the split throws, for
            // example when the code is not a key.
            string typeName = "";
            try
            {
                typeName = YiZhuItemType[rowData.YzTypeCode].ToString();
                // Only the part after the first '-' is kept, so "临时医嘱-X" gives "X". A value
                // without '-' is returned whole.
                string[] yzTypes = typeName.Split('-');
                if (yzTypes.Length > 1)
                {
                    typeName = yzTypes[1];
                }
            }
            catch (Exception) { }
            return typeName;
        }

        /// <summary>
        /// 过滤带开医嘱
        /// </summary>
        private void FilterYiZhuDataSource(string type)
        {
            // Type "0" keeps every row, and "1" keeps rows whose yz_type_code is "5" or starts
            // with "C". Any other type keeps the rest. The result replaces OpenYiZhuViewDatas,
            // while OpenYiZhuDatas keeps all its rows.
            OpenYiZhuViewDatas = OpenYiZhuDatas.FindAll(eid => {
                // With type "2", rows of YCJC_TYPE_CODE get item_type_name set from item_type 1 or
                // 2 on the shared row objects. Type "2" then falls through to the final complement
                // filter.
                if (type.Equals("2"))
                {
                    if (eid.GetValue<string>("yz_type_code").Equals(YCJC_TYPE_CODE))
                    {
                        switch (eid.GetValue<int>("item_type"))
                        {
                            case 1: eid.SetValue("item_type_name", "检验"); break;
                            case 2: eid.SetValue("item_type_name", "检查"); break;
                        }
                    }
                }
                if (type.Equals("0")) { return true; }
                if (type.Equals("1"))
                {
                    return "5".Equals(eid.GetValue<string>("yz_type_code")) ||
                        eid.GetValue<string>("yz_type_code").StartsWith("C");
                }
                return !"5".Equals(eid.GetValue<string>("yz_type_code")) &&
                    !eid.GetValue<string>("yz_type_code").StartsWith("C");
            });
        }

        /// <summary>
        /// 组套选中事件
        /// </summary>
        /// <param name="obj"></param>
        private void ZhuTuoChecked(object obj)
        {
            // The IsZt branch turns the current row into a set order, and the else branch restores
            // it as an ordinary row. Nothing happens when no row is selected.
            PatientYiZhuRec rowData = YiZhuEditRow;
            if (rowData == null) { return; }
            if (rowData.IsZt)
            {
                // Sub-orders already attached under this YzNo block the switch until they are
                // removed from YiZhuEditDatas and YzGroup is cleared.
                List<PatientYiZhuRec> subList = QuerySubYiZhuInfo(rowData.YzNo);
                if (subList?.Count > 0)
                {
                    // When AlertConfirm returns true, the row is unchecked and left as it was,
                    // with no sub-order removed.
                    if (WdWinUtils.AlertConfirm(@"选择的项目里包含未保存过的组套，如果继续选组套需要移除这些未保存的组套，
是否继续选组套？", Title))
                    {
                        rowData.IsZt = false;
                        return;
                    }
                    foreach (var subYz in subList)
                    {
                        YiZhuEditDatas.Remove(subYz);
                    }
                    rowData.YzGroup = "";
                }
                else if (rowData.FyzNo > 0 && !IsAllowSubZt)
                {
                    rowData.IsZt = false;
                    Messager?.Warning("该组套的下级组套必须在【开医嘱详情】里才能选，请取消该组套后重试！");
                    return;
                }

                rowData.IsZt = true;
                // 是组套的医嘱只读，详情修改里可修改
                rowData.ItemNames = "组套是只读的不能修改，详情请在修改详情里查看修改";
                rowData.ItemType = (int)ItemTypeEnum.组套;
                // When parameter SYS_PA_100194 is present, the route, frequency, interval, perform
                // date, dose and total fields are blanked for the set row.
                if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100194))
                {
                    rowData.DrugWayCode = "";
                    rowData.FrequenceName = "";
                    rowData.IntervalNum = null;
                    rowData.IntervalUnit = "";
                    rowData.IntervalPerformTimes = null;
                    rowData.PerformDate = "";
                    rowData.SingleNum = null;
                    rowData.MeasureUnit = "";
                    rowData.TotalNum = null;
                    rowData.TotalUnit = "";
                }

                // The type code is set before RowTypeName runs, so typeName below comes from the
                // ZT_TYPE_CODE entry.
                rowData.YzTypeCode = ZT_TYPE_CODE;
                rowData.IsNotAddRow = true;
                rowData.IsNotAddRow = false;
                rowData.IsExecuteDeptEdit = false;
                rowData.SetDisenableColumn();

                string typeName = RowTypeName(rowData);
                // The prefix follows YiZhuType: 1 gives 临时医嘱, anything else gives 长期医嘱. It is
                // skipped when the name equals QQ_TYPE_CODE.
                if (!QQ_TYPE_CODE.Equals(typeName))
                {
                    if (YiZhuType == 1)
                    {
                        typeName = @"临时医嘱-" + typeName;
                    }
                    else
                    {
                        typeName = @"长期医嘱-" + typeName;
                    }
                }
                // GetJzLm returns a comma-separated list. Frequency stays editable only when
                // InfusionSpeedCode is not in it, and an empty result leaves IsPinLvEdit
                // unchanged.
                var jzlm = CisUtils.GetJzLm(typeName);
                if (!string.IsNullOrEmpty(jzlm))
                {
                    string[] jzlms = jzlm.Split(',');
                    string value = "InfusionSpeedCode";
                    rowData.IsPinLvEdit = !rowData.IsHaveKey(jzlms, value);
                }

                // Earlier fee rows are dropped, and the receiving department becomes the logged-in
                // department.
                rowData.YzFareDatas?.Clear();
                rowData.ReceiveDeptId = His.his.DepartmentIdInt;
                Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    { "dept_id", His.his.DepartmentId }
                };
                // The union tags department rows '0' and group '0' rows '1'. The outer filter
                // keeps only one='0', so just the current department's zy_yz_thing rows are
                // loaded.
                rowData.YzThingDatas = HisLocalCacheUtil.LoadTableData(
                    @"SELECT * FROM (
SELECT t.*,'0' as one FROM zy_yz_thing t WHERE t.group_id = @dept_id
UNION
SELECT t.*,'1' as one FROM zy_yz_thing t WHERE t.group_id = '0') WHERE one='0'", 
                    parameters);
            }
            else
            {
                // Unchecking empties the thing list and makes the execute department editable
                // again. It also reloads receiving departments for the 医技检查 type, using the same
                // temporary/long-term prefix rule as above.
                rowData.YzThingDatas = new List<object>();
                if (string.IsNullOrEmpty(rowData.ItemNames))
                {
                    rowData.YzThing = rowData.ItemNames;
                }
                rowData.IsZt = false;
                rowData.IsExecuteDeptEdit = true;
                string typeName = "医技检查";
                if (YiZhuType == 1)
                {
                    typeName = @"临时医嘱-" + typeName;
                }
                else
                {
                    typeName = @"长期医嘱-" + typeName;
                }
                rowData.RecvDeptDict = HisLocalCacheUtil.HospitalDeptsByYzType(typeName);
            }
        }

        /// <summary>
        /// 涂经修改事件
        /// </summary>
        /// <param name="obj"></param>
        private void YzTuJinChanged(object obj)
        {
            // Nothing is done without a current row that has a route code.
            var yzRow = YiZhuEditRow;
            if (yzRow == null || string.IsNullOrEmpty(yzRow.DrugWayCode))
            {
                return;
            }
            // Only top-level rows (FyzNo == 0) are handled. Changing the route on a sub-order
            // changes nothing here.
            if (yzRow.FyzNo == 0)
            {
                //处理组套里的更改
                var subDatas = QuerySubYiZhuInfo(yzRow.YzNo);
                // A null sub-order result is treated as empty.
                foreach (var sub in subDatas ?? new List<PatientYiZhuRec>())
                {
                    sub.DrugWayCode = yzRow.DrugWayCode;
                }

                // Fee rebuilding runs only when SYS_PA_100065 is "0". The default "" ends the
                // handler right after the route is copied.
                if (!"0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100065, "")))
                {
                    return;
                }
                // With SYS_PA_100189 at "0", which is also its default, every existing fee row is
                // deleted without asking.
                var isConfirm = "0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100189, "0"));
                if (yzRow.YzFareDatas?.Count > 0)
                {
                    var isIConfirm = false;
                    // The loop walks backwards so that removing index i does not shift rows not
                    // yet visited. A row that throws is skipped.
                    for (int i = yzRow.YzFareDatas.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            var dataRow = yzRow.YzFareDatas[i];
                            var isDelete = false;
                            // Otherwise rows flagged IsTuJingData are deleted. The first other row
                            // raises one WinConfirm, and its answer is stored in isConfirm. That
                            // row itself is kept, and if the answer is yes, every row at a lower
                            // index is deleted.
                            if (isConfirm)
                            {
                                isDelete = true;
                            }
                            else if (dataRow.IsTuJingData)
                            {
                                isDelete = true;
                            }
                            else if (!isIConfirm)
                            {
                                isConfirm = WdWinUtils.WinConfirm(@"涂经会直接带出该项目绑定的检验或检查项目，
这样涂经改变时，之前带出的检验或检查会被自动删除，
确定辅助用法会带出其他项目吗？", Title);
                                isIConfirm = true;
                            }

                            if (isDelete)
                            {
                                // When the order row is of type 手术, no fee row is deleted.
                                if (yzRow.ItemType == (int)ItemTypeEnum.手术)
                                {
                                    continue;
                                }
                                // DeleteFareRow runs before the row leaves YzFareDatas.
                                DeleteFareRow(dataRow);
                                yzRow.YzFareDatas.Remove(dataRow);
                            }
                        }
                        catch { }
                    }
                }
                // Bound items must match the route code and the receiving department, and be of
                // type 检验 or 检查.
                var bindItems = CacheConstant.DrugWayBindItems.FindAll(eie =>
                    yzRow.DrugWayCode.Equals(eie.GyCode) &&
                    yzRow.ReceiveDeptId == eie.InDeptId &&
                    (eie.ItemType == (int)ItemTypeEnum.检验 || eie.ItemType == (int)ItemTypeEnum.检查));
                if (bindItems == null || bindItems.Count == 0) { return; }
                foreach (var bindItem in bindItems)
                {
                    // Items whose ItemCode is already among the fee rows are skipped, so repeated
                    // route changes don't add duplicates.
                    if (yzRow.YzFareDatas.FirstOrDefault(fird => fird.ItemCode.Equals(bindItem.ItemCode)) == null)
                    {
                        // The matching opened-order row supplies stock and item data to
                        // FareItemSelectedChanged below.
                        dynamic btItem = OpenYiZhuDatas.FirstOrDefault(oyzd =>
                        {
                            if (!bindItem.ItemCode.Equals(oyzd.GetValue<string>("item_code"))) { return false; }
                            if (bindItem.ItemType == (int)ItemTypeEnum.手术)
                            {
                                return oyzd.GetValue<decimal>("drug_way_code").Equals(yzRow.DrugWayCode);
                            }
                            return true;
                        });

                        int quantity;
                        // A null or non-integer Quantity leaves quantity at 0.
                        int.TryParse(bindItem.Quantity?.ToString() ?? "0", out quantity);
                        // Type 0 needs an opened-order row, a numeric amount_kind and enough
                        // stock, so stock 3 against quantity 5 alerts and skips. Type 1 needs only
                        // the row, and other types go on even with a null btItem.
                        if (bindItem.ItemType == 0)
                        {
                            if (btItem == null)
                            {
                                WdWinUtils.Alert($"{bindItem.ItemName}没有，请先在开医嘱里开此项！", Title);
                                continue;
                            }
                            int amount = 0;
                            if (!int.TryParse(btItem.amount_kind?.ToString(), out amount))
                            {
                                WdWinUtils.Alert($"{bindItem.ItemName}库存数量有误！", Title);
                                continue;
                            }
                            if (amount < quantity)
                            {
                                WdWinUtils.Alert($"{bindItem.ItemName}库存不足！", Title);
                                continue;
                            }
                        }
                        else if (bindItem.ItemType == 1)
                        {
                            if (btItem == null)
                            {
                                WdWinUtils.Alert($"{bindItem.ItemName}没有，请先在开医嘱里开此项！", Title);
                                continue;
                            }
                        }

                        // The row configured next is FareInfoRow as it stands after
                        // AddFareDataRow(null).
                        AddFareDataRow(null);
                        var fareRow = FareInfoRow;
                        fareRow.Flag = bindItem.ItemType;
                        fareRow.IsFareRowEdit = false;//费用行编辑
                        fareRow.IsFareQuantEdit = true;//数量
                        fareRow.IsPriceEdit = false;//单价
                        fareRow.IsFareDbData = true;//数据库查询出来的费用
                        // The IsTuJingData flag lets the next route change delete this row without
                        // asking.
                        fareRow.IsTuJingData = true;//是否涂经带出的费用
                        fareRow.Farely = "涂经";
                        // Quantity is set after FareItemSelectedChanged, so the bound quantity is
                        // the value that remains.
                        FareItemSelectedChanged(btItem);
                        fareRow.Quantity = quantity;
                    }
                }
            }
        }
    }
}
