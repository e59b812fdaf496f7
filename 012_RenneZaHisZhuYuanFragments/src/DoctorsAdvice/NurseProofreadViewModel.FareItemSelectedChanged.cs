/*
 * Copies the fields of the selected row onto the current fee record in FareInfoRow: name, code,
 * prices, unit, category and receiving department, plus dosage unit, spec and meter factor when
 * the record's Flag is 0.
 */
using System;
using RenneZa.Common.Util;
using System.Windows;
using RenneZa.His.Common;
using log4net;
using Prism.Commands;
using System.Dynamic;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Common.Fragments;


namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class NurseProofreadViewModel : ListViewModel<ExpandoObject>
    {
        private void FareItemSelectedChanged(dynamic rowData)
        {
            ZyYzCostRecExt fareInfo = FareInfoRow;
            // Nothing changes when either the current fee record or the selected row is missing.
            if (fareInfo == null || rowData == null) return;
            fareInfo.ItemName = rowData.yzName;
            fareInfo.ItemCode = rowData.yzCode;
            HisUtils.GetYbMatchItemByCode(rowData.yzCode, fareInfo);
            fareInfo.PriceTang = 0;
            // The retail price is formatted to one decimal and parsed back, so 12.34 becomes 12.3;
            // RetailPrice then copies this value.
            fareInfo.Price = decimal.Parse(rowData.retailPrice.ToString("0.0")); 
            fareInfo.RetailPrice = fareInfo.Price;
            // measureUnit must be numeric text, or long.Parse throws.
            fareInfo.UnitId = long.Parse(rowData.measureUnit);
            fareInfo.UnitName = rowData.measureUnitName;
            fareInfo.FareTypeName = rowData.yzTypeName;
            fareInfo.CostCategoryId = rowData.costCateGoryId;
            fareInfo.CaiWuType = rowData.caiWuType;
            fareInfo.FareType = (int)rowData.costCateGoryId;
            // A database-null receiving department leaves the record's existing ReceiveDeptId in
            // place.
            if (!(rowData.receiveDeptId is DBNull))
            {
                fareInfo.ReceiveDeptId = rowData.receiveDeptId;
            }
            if (fareInfo.Flag == 0) //药品
            {

                // A blank instruction falls back to the measuring unit instead of the lookup table.
                if (string.IsNullOrEmpty(rowData.instruction?.ToString()))
                {
                    fareInfo.MeasureUnit = rowData.measureUnitName;
                }
                else
                {
                    // A non-blank instruction is used as a key into JiLiangUtilDatas to get the
                    // measure unit.
                    fareInfo.MeasureUnit = JiLiangUtilDatas[rowData.instruction.ToString()];
                }
               
                fareInfo.Spec = rowData.spec;
                fareInfo.Jx = rowData.jx;
                fareInfo.DictMeterFactor= NumberUtil.ToDecimal(rowData.dictMeterFactor, 1);
            }
        }

      
    }
}
