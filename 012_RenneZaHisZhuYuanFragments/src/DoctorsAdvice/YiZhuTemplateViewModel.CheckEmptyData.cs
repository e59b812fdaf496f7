/*
 * Handles the editing commands of the doctor's-order template screen. These commands copy a
 * checkbox value to attached orders, validate the template before it is saved, and add or remove a
 * pending fee row. CheckEmptyData reports each problem by throwing an Exception whose message
 * names it, so the first failing rule ends the check and SaveTemplate never reaches
 * SaveUsingTemplate. Before throwing for a row-level field, validation makes the offending row the
 * YiZhuEditRow and raises that field's focus flag, so the view can move to it. Fee editing works
 * on FareInfoDatas, with FareInfoRow as the current selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 会诊
        /// </summary>
        /// <param name="obj"></param>
        private void HuiZhenChecked(Object obj)
        {
            var rowData = YiZhuEditRow;
            if (rowData == null) return;
            // Sub-orders are rows whose FyzNo equals this row's YzNo. The result is null when
            // YiZhuEditDatas is null, and the ?.Count > 0 test below treats that as nothing to
            // update.
            var subRowDatas = QuerySubYiZhuInfo(rowData.YzNo);
            if (subRowDatas?.Count > 0)
            {
                foreach (var row in subRowDatas)
                {
                    // Each attached order takes the parent's current IsHz value, so checking or
                    // unchecking the parent keeps the whole group in step.
                    row.IsHz = rowData.IsHz;
                }
            }
        }

        /// <summary>
        /// 皮试
        /// </summary>
        /// <param name="obj"></param>
        private void PiShiChecked(Object obj)
        {
            var rowData = YiZhuEditRow;
            if (rowData == null) return;

        }

        private async void SaveTemplate(object obj)
        {
            // CheckEmptyData reports problems only by throwing, so when any rule fails the call
            // below is skipped and nothing is saved.
            CheckEmptyData();
            SaveUsingTemplate();
        }

        /// <summary>
        /// 表格数据有效性验证
        /// </summary>
        private void CheckEmptyData()
        {
            // Template-level fields are checked before any row. Virtue must be nonzero and
            // UsePlace must be 1 through 4, so 0 or 5 both fail. When DeptEnabled is set, a null
            // DeptId counts as 0 and is rejected.
            var modelInfo = YzModelInfo;
            if (modelInfo.Virtue == 0) throw new Exception("请选择模板归属!");
            if (modelInfo.UsePlace < 1 || modelInfo.UsePlace > 4) throw new Exception("请选择使用场合");
            if (string.IsNullOrWhiteSpace(modelInfo.Name)) throw new Exception("请输入模板名称");
            if (DeptEnabled && (modelInfo.DeptId ?? 0) == 0) throw new Exception("请选择科室");
            // A null list and an empty list both give a count of 0 and are rejected, so the loop
            // below always has at least one row.
            if ((YiZhuEditDatas?.Count ?? 0) == 0) throw new Exception("请添加至少一条医嘱信息!");

            foreach (var rowData in YiZhuEditDatas)
            {
                if (string.IsNullOrWhiteSpace(rowData.YzTypeCode)) throw new Exception("请选择医嘱类别!");
                if (string.IsNullOrWhiteSpace(rowData.ItemNames)) throw new Exception("请输入医嘱名称!");
                // An item code may be blank only for a row with IsZt set or with ItemType 3; every
                // other row needs one.
                if (string.IsNullOrWhiteSpace(rowData.ItemCode) && !rowData.IsZt && rowData.ItemType != 3) throw new Exception("医嘱定义值无效!");

                // Each check below runs only when the field is editable on this row. A failing
                // check selects the row and sets the matching focus flag before throwing, so the
                // user lands on the field to fix.
                if (rowData.IsOnceCountEdit)
                { //一次用量
                    if(rowData.SingleNum == null)
                    {
                        YiZhuEditRow = rowData;
                        rowData.OnceCountFocuse = true;
                        throw new Exception("医嘱【" + rowData.ItemNames + "】没有输入一次用量");
                    }
                    // A missing measure unit here and a missing total unit below both raise
                    // YzThingFocus rather than a separate unit flag.
                    if (string.IsNullOrWhiteSpace(rowData.MeasureUnit))
                    {
                        YiZhuEditRow = rowData;
                        rowData.YzThingFocus = true;
                        throw new Exception("医嘱【" + rowData.ItemNames + "】没有输入一次用量计量单位");
                    }
                }
                if (rowData.IsTotailCountEdit)
                { //总量计量单位                 
                    if (rowData.TotalNum == null)
                    {
                        YiZhuEditRow = rowData;
                        rowData.TotalCountFocuse = true;
                        throw new Exception("医嘱【" + rowData.ItemNames + "】没有输入总量");
                    }
                    if (string.IsNullOrWhiteSpace(rowData.TotalUnit))
                    {
                        YiZhuEditRow = rowData;
                        rowData.YzThingFocus = true;
                        throw new Exception("医嘱【" + rowData.ItemNames + "】没有输入总量计量单位");
                    }
                }
                if (rowData.IsTuJinEdit && string.IsNullOrWhiteSpace(rowData.DrugWayCode))
                { //给药途径               
                    YiZhuEditRow = rowData;
                    rowData.GyTuJinFocuse = true;
                    throw new Exception("医嘱【" + rowData.ItemNames + "】没有输入给药途径");
                }
                if (rowData.IsPinLvEdit && string.IsNullOrWhiteSpace(rowData.FrequenceCode))
                { //频率                     
                    YiZhuEditRow = rowData;
                    rowData.GyPinLvFocuse = true;
                    throw new Exception("医嘱【" + rowData.ItemNames + "】没有输入频次");
                }
                // A receiving department id of 0 means no department was chosen.
                if(rowData.IsExecuteDeptEdit && rowData.ReceiveDeptId == 0 )
                { //接收科室      
                    YiZhuEditRow = rowData;
                    rowData.RecvDeptFocuse = true;
                    throw new Exception("医嘱【" + rowData.ItemNames + "】没有输入接收科室");
                }
                // When CheckBody is blank, YjType 1 gives the 检验 message and YjType 2 gives the 检查
                // message; other YjType values pass this block.
                if (rowData.IsPartEdit)
                {
                    if (SysConstant.UseLIS.Equals(SysConstant.UseLIS) && rowData.YjType == 1
                        && string.IsNullOrWhiteSpace(rowData.CheckBody))
                    {
                        YiZhuEditRow = rowData;
                        rowData.PartFocus = true;
                        throw new Exception("医嘱【" + rowData.ItemNames + "】检验部位不允许为空");
                    }
                    if (SysConstant.UsePACS.Equals(SysConstant.UsePACS) && rowData.YjType == 2
                         && string.IsNullOrWhiteSpace(rowData.CheckBody))
                    {
                        YiZhuEditRow = rowData;
                        rowData.PartFocus = true;
                        throw new Exception("医嘱【" + rowData.ItemNames + "】检查部位不允许为空");
                    }
                }
                // RowTypeName classifies the row, and only the names 药品 and 药品组 get the unit and
                // amount comparison below.
                String rowType = RowTypeName(rowData);
               
                if (rowType.Equals("药品") || rowType.Equals("药品组"))
                {
                    // For drugs, the user is asked to confirm only when dose and total units
                    // differ, the two amounts are equal and ZyFactor is 0. Declining throws,
                    // so nothing is saved.
                    if (!rowData.MeasureUnit.Equals(rowData.TotalUnit))
                    { //一次用量与总量单位不一致
                        // For example, a dose of 2 片 with a total of 2 盒 and ZyFactor 0 reaches
                        // the prompt, while a total of 4 盒 does not.
                        if (rowData.TotalNum.Equals(rowData.SingleNum)) //总量与一次用量相同
                        {
                            if (rowData.ZyFactor == 0 && !WdWinUtils.WinConfirm("医嘱【" + rowData.ItemNames + "】总量与一次用量相同,是否保存", "确认"))
                            {
                                YiZhuEditRow = rowData;
                                throw new Exception("医嘱【" + rowData.ItemNames + "】未保存");
                            }
                        }
                    }
                }
                if (Equals(rowData.IsZt, "1"))
                { //医嘱套

                    if (rowData.YzFareDatas?.Count == 0)
                    {
                        throw new Exception("医嘱套没有添加医嘱项目!");
                    }
                }
                // A row with no fee list is treated as having an empty one, so the loop below
                // simply does not run.
                var fareDatas = rowData.YzFareDatas ?? new ObservableCollection<ZyYzCostRecExt>();
                // Fee rows fail with general messages and without selecting a row or setting
                // focus, unlike the order fields above.
                foreach (var fareRow in fareDatas)
                {
                    if (string.IsNullOrWhiteSpace(fareRow.ItemName)) throw new Exception("项目名称不允许为空!");
                    if (fareRow.CostCategoryId == 0) throw new Exception("费用类型不允许为空!");
                    // A quantity of exactly zero is rejected with the 不允许为0 message.
                    if (fareRow.Quantity == decimal.Zero || string.IsNullOrWhiteSpace(fareRow.Quantity + "")) throw new Exception("项目数量不允许为0!");
                }
            }
        }

        /// <summary>
        /// 查询附加医嘱
        /// </summary>
        /// <param name="parentYzno"></param>
        private List<PatientYiZhuRec> QuerySubYiZhuInfo(long parentYzno)
        {
            // ToList copies YiZhuEditDatas into a new list, and FindAll returns every row whose
            // FyzNo matches, or an empty list when none do. Null comes back only when
            // YiZhuEditDatas itself is null.
            return YiZhuEditDatas?.ToList().FindAll(it => it.FyzNo == parentYzno);
        }

        /// <summary>
        /// 添加费用
        /// </summary>
        /// <param name="obj"></param>
        private void AddFareDataRow(Object obj)
        {
            try
            {
                // A fee row needs a selected order, so without YiZhuEditRow the user sees an error
                // and nothing is added.
                if (YiZhuEditRow == null)
                {
                    ShowErrorMsg("请选择医嘱!", IconType.Error);
                    return;
                }
                // The new row starts with both edit flags on, a blank name and code, a quantity of
                // 1 and Farely set to "0".
                var newRow = new ZyYzCostRecExt()
                {
                    IsFareRowEdit = true,
                    IsFareQuantEdit = true,
                    ItemName = "",
                    ItemCode = "",
                    Quantity = 1,
                    Farely = "0",
                };
                // The row is selected before being appended, so RemoveNewFareRow can later find it
                // as FareInfoRow.
                FareInfoRow = newRow;
                FareInfoDatas.Add(FareInfoRow);
            }
            catch (Exception)
            {
                // Any failure while creating or adding the row is caught and reported as a message
                // rather than being passed on.
                Messager.Send("添加费用失败!", IconType.Error);
            }
        }

        /// <summary>
        /// 取消费用
        /// </summary>
        /// <param name="obj"></param>
        private void RemoveNewFareRow(object obj)
        {
            // Only a selected row still flagged IsFareRowEdit is removed this way; a selected row
            // without that flag stays in place.
            if(FareInfoRow != null && FareInfoRow.IsFareRowEdit)
            {
                FareInfoDatas.Remove(FareInfoRow);
                // Selection falls back to the first remaining row, or to null when the list is now
                // empty. For example, removing the selected second of three rows selects the
                // first.
                FareInfoRow = FareInfoDatas.Count > 0 ? FareInfoDatas[0] : null;
            }
        }

        /// <summary>
        /// 选择医嘱类型
        /// </summary>
        /// <param name="obj"></param>
        private void ItemTypeSelectChanged(object obj)
        {
            var rowData = FareInfoRow;
        }
    }
}
