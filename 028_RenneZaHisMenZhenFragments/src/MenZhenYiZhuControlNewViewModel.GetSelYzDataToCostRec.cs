/*
 * Turns one selected catalogue row into a new cost record for an order, taking the quantity and
 * unit from the row and the shared order fields from the parent order record.
 */
namespace RenneZa.His.MenZhen.Fragments
{
    using System;
    using System.Collections.Concurrent;
    using System.Windows;
    using System.Windows.Threading;
    using RenneZa.Common.Model;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Util;
    using RenneZa.His.Common;
    using RenneZa.His.Common.Util;
    using RenneZa.His.Models.Db;
    using RenneZa.His.Models.Model;
    using RenneZa.His.MenZhen.ViewModel;

    public partial class MenZhenYiZhuControlNewViewModel: ListViewModel<Object>
    {

        /// <summary>
        /// rowData is dynamic, so every member read below is resolved only at run time. num is the
        /// count in the row's own Unit and defaults to 1.
        /// </summary>
        MzYzCostRecViewModel GetSelYzDataToCostRec(int itemType, MzYzRecViewModel yzRecModel, dynamic rowData, decimal num = 1)
        {
            var isDispart = string.Equals(rowData.IsDispart.ToString(), "1");
            string minPackageUnit = "";
            decimal quantity = num;
            minPackageUnit = (string)rowData.Unit.ToString();
            // For split rows, except item type 4, the count is converted to the minimum unit. For
            // example, num 2 with MeterFactor 10 gives quantity 20 in MinUnit.
            if (isDispart && !(itemType == 4))
            {
                quantity =  num * NumberUtil.ToDecimal(rowData.MeterFactor, 1);
                minPackageUnit = (string)rowData.MinUnit.ToString();
            }
            var data = new MzYzCostRecViewModel();
            // Each call draws a new Snowflake id, so calling twice for the same row gives two
            // distinct records.
            data.Id = SnowflakeTool.NextId();
            data.YzCode = yzRecModel.YzCode;
            data.FareType = itemType;
            data.ItemCode = (string)rowData.ItemCode;
            data.ItemName = (string)rowData.ItemName;
            data.CostCategoryId = (long)rowData.CostCategoryId;
            data.Quantity = quantity;
            data.Price = NumberUtil.ToDecimal(rowData.Price);
            // Price and RetailPrice both come from the row's Price.
            data.RetailPrice = NumberUtil.ToDecimal(rowData.Price);
            data.Spec = (string)rowData.Spec;
            data.JiXing = (string)rowData.JiXing;
            data.Unit = (string)rowData.Unit;
            data.MinPackageNum = yzRecModel.MinPackageNum;
            data.MinPackageUnit = minPackageUnit;
            data.MeterFactor = NumberUtil.ToDecimal(rowData.MeterFactor,1);
            data.MzMeterFactor = NumberUtil.ToDecimal(rowData.MzMeterFactor, 1);
            data.PharmacyId = (long?)NumberUtil.ToLong(rowData.PharmacyId);
            data.ReceiveDeptId = yzRecModel.ReceiveDeptId;
            data.Source = "简易开始费用";
            // Money uses the quantity after conversion, so on split rows it applies the row price
            // to the minimum-unit count.
            data.Money = NumberUtil.GetTotalAmount(data.Price, data.Quantity);
            // OriginalNumber also holds the converted quantity, not num.
            data.OriginalNumber = NumberUtil.ToDecimal(data.Quantity);
            data.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
            data.IsDb = false;
            data.FlowNo = yzRecModel.FlowNo.ToString();
            data.IsDispart = isDispart;
            data.IsLongPrescription = yzRecModel.IsLongPrescription;
            data.SelfFunded = yzRecModel.SelfFunded;

            // Overrides the values set above for a type 4 row whose parent order code equals
            // DbCode.ZJ001. It flags the record as Db, copies the Db id and names from the parent,
            // and blanks Spec, JiXing and PharmacyId.
            if (itemType == 4 && string.Equals(yzRecModel.ItemCode, DbCode.ZJ001))
            {
                data.IsDb = true;
                data.DbId = yzRecModel.DbId;
                data.DbNames = yzRecModel.DbNames;
                
                data.Spec = "";
                data.JiXing = "";
                data.PharmacyId = 0;
            }
            return data;
        }

    }
}
