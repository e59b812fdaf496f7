/*
 * Copies the chosen charge item, a dynamic row, into the FareInfoRow being edited, so that row
 * takes on the item's name, code, price, unit and category.
 */
using System.Dynamic;
using System.Runtime.CompilerServices;
using Prism.Commands;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医嘱模板录入 ViewModel
    /// </summary>
    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject>
    {
        #region 发药方式

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FareItemSelectedChanged(dynamic rowData)
        {
            // Nothing is copied when no row is being edited or no item was chosen.
            var flag = FareInfoRow == null;
            if (flag || rowData == null)
            {
                return;
            }
            FareInfoRow.ItemName = rowData.Name;
            FareInfoRow.ItemCode = rowData.Code;

            HisUtils.GetYbMatchItemByCode(rowData.Code, FareInfoRow);
            FareInfoRow.PriceTang = 0;
            // Formatting to four decimals and parsing back rounds the price, e.g. 12.345678
            // becomes 12.3457, and RetailPrice copies the rounded value.
            FareInfoRow.Price = decimal.Parse(rowData.Price.ToString("0.0000"));
            FareInfoRow.RetailPrice = FareInfoRow.Price;
            // SelectedUnit must hold digits, or long.Parse throws.
            FareInfoRow.UnitId = long.Parse(rowData.SelectedUnit);
            FareInfoRow.UnitName = rowData.UnitName;
            FareInfoRow.FareTypeName = rowData.FareType;
            FareInfoRow.CostCategoryId = rowData.CostCategoryId;
            FareInfoRow.CaiWuType = rowData.CaiWuType;
            // FareType takes the cost category id, while the item's own FareType text goes to
            // FareTypeName.
            FareInfoRow.FareType = (int)rowData.CostCategoryId;
            FareInfoRow.ReceiveDeptId = rowData.ReceiveDept;
            // Spec, form and meter factor are copied only when Flag is 0; otherwise price editing
            // is switched off.
            if (FareInfoRow.Flag == 0)
            {
                FareInfoRow.Spec = rowData.Spec;
                FareInfoRow.Jx = rowData.Jx;
                FareInfoRow.DictMeterFactor = NumberUtil.ToDecimal(rowData.SelectedFareType, 1);
            }
            else
            {
                FareInfoRow.IsPriceEdit = false;
            }
        }

        #endregion
    }
}
