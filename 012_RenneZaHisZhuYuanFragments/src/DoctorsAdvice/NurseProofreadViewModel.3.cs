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
            if (fareInfo == null || rowData == null) return;
            fareInfo.ItemName = rowData.Name;
            fareInfo.ItemCode = rowData.HisCode;
            HisUtils.GetYbMatchItemByCode(rowData.HisCode, fareInfo);
            fareInfo.PriceTang = 0;
            // Formatting with "0.0" before parsing rounds the price to one decimal place, e.g.
            // 12.34 becomes 12.3.
            fareInfo.Price = decimal.Parse(rowData.Price.ToString("0.0")); 
            fareInfo.RetailPrice = fareInfo.Price;
            // JiliangId must be numeric text, or long.Parse throws.
            fareInfo.UnitId = long.Parse(rowData.JiliangId);
            fareInfo.UnitName = rowData.MeasuringUnit;
            fareInfo.FareTypeName = rowData.InvoicingTypeName;
            fareInfo.CostCategoryId = rowData.InvoicingTypeId;
            fareInfo.CaiWuType = rowData.FinancialCode;
            fareInfo.FareType = (int)rowData.InvoicingTypeId;
            // A database null keeps the department already on the cost row, because DBNull cannot
            // be assigned to it.
            if (!(rowData.ReceiveDeptId is DBNull))
            {
                fareInfo.ReceiveDeptId = rowData.ReceiveDeptId;
            }
            if (fareInfo.Flag == 0) //药品
            {

                // Blank JiLiangUtil falls back to the measuring unit instead of the lookup table.
                if (string.IsNullOrEmpty(rowData.JiLiangUtil?.ToString()))
                {
                    fareInfo.MeasureUnit = rowData.MeasuringUnit;
                }
                else
                {
                    fareInfo.MeasureUnit = JiLiangUtilDatas[rowData.JiLiangUtil.ToString()];
                }
               
                fareInfo.Spec = rowData.Spec;
                fareInfo.Jx = rowData.Jx;
                fareInfo.DictMeterFactor= NumberUtil.ToDecimal(rowData.UnitRatio, 1);
            }
        }

      
    }
}
