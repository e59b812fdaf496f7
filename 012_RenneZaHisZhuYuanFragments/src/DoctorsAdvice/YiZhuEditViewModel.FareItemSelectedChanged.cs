/*
 * Copies a picked fare item's fields from the dynamic row onto FareInfoRow, then branches on
 * FareInfoRow.Flag. Flag 0 fills spec, meter factor, receiving department and stock id; any other
 * Flag decides price editability from YiZhuEditRow's row type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using Ints = RenneZa.Common.Util.NumberUtil;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 费用项选择事件
        /// </summary>
        /// <param name="rowData"></param>
        private void FareItemSelectedChanged(dynamic rowData)
        {
            // With either row null nothing is copied and needCleanRow is left unchanged.
            if (FareInfoRow == null || null == rowData)
            {
                return;
            }
            FareInfoRow.ItemName = rowData.ItemName;
            FareInfoRow.ItemCode = rowData.ItemCode;
            HisUtils.GetYbMatchItemByCode(rowData.ItemCode, FareInfoRow, true, true);
            FareInfoRow.PriceTang = 0;
            // Price is parsed from the row's text form, so a non-numeric price throws here;
            // RetailPrice then starts equal to Price.
            FareInfoRow.Price = decimal.Parse(rowData.Price.ToString(""));
            FareInfoRow.RetailPrice = FareInfoRow.Price;
            // long.Parse throws if UnitId is not numeric text.
            FareInfoRow.UnitId = long.Parse(rowData.UnitId);
            FareInfoRow.UnitName = rowData.UnitName;
            FareInfoRow.FareTypeName = rowData.FareTypeName;
            FareInfoRow.CostCategoryId = rowData.CostCategoryId;
            FareInfoRow.CaiWuType = rowData.CaiWuType;

            if (FareInfoRow.Flag == 0)
            {
                #region 非医嘱类型

                var deptCode = rowData.DeptId;
                FareInfoRow.Spec = rowData.Spec;
                FareInfoRow.Jx = rowData.Jx;
                // The second argument is the fallback, in the same way as the 0 given for
                // OpenStockId below.
                FareInfoRow.DictMeterFactor = Ints.ToDecimal(rowData.DictMeterFactor, 1);

                // Keys are compared as strings, so a numeric key 12 matches a DeptId of "12"; with
                // no match the default pair's Value is used.
                var receiveDeptName = ReceiveDeptDatas.FirstOrDefault(m => m.Key.ToString() == deptCode.ToString()).Value;
                var recvDeptMap = FareInfoRow.RecvDeptMap;
                if (recvDeptMap == null)
                {
                    recvDeptMap = new Dictionary<object, object>();
                    recvDeptMap.Add(deptCode, receiveDeptName);
                }
                else
                {
                    // Both the raw key and its string form are checked, so an existing "12" key
                    // blocks adding 12 again.
                    if (!(recvDeptMap.ContainsKey(deptCode) || recvDeptMap.ContainsKey(deptCode.ToString())))
                    {
                        recvDeptMap.Add(deptCode, receiveDeptName);
                    }
                }
                // Writing the map back stores a newly created dictionary.
                FareInfoRow.RecvDeptMap = recvDeptMap;
                FareInfoRow.ReceiveDeptId = deptCode;
                FareInfoRow.OpenStockId = Ints.ToLong(rowData.OpenStockId, 0); //默认为0

                #endregion
            }
            else
            {
                //医嘱收费类型
                string deptCode = RowTypeName(YiZhuEditRow);
                // Only a type containing "3" with an empty CaiWuType, or one containing "9", can
                // allow price editing.
                if (deptCode.Contains("3") && "".Equals(rowData.CaiWuType))
                {
                    FareInfoRow.IsPriceEdit = IsChangeFareOfShouShu;
                }
                else if (deptCode.Contains("9"))
                {
                    FareInfoRow.IsPriceEdit = IsChangeFareOfZhenLiao;
                }
                else
                {
                    FareInfoRow.IsPriceEdit = false;
                }
            }
            // Flag 0 gives FareType 1; any other Flag gives 4.
            FareInfoRow.FareType = FareInfoRow.Flag == 0 ? 1 : 4;
            needCleanRow = true;
        }
    }
}
