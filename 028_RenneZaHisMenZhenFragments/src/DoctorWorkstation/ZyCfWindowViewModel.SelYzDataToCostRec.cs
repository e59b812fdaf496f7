/*
 * Turns one order record plus a dynamic row of item data into a new outpatient cost record view
 * model. The quantity comes from the order's total, and the unit, price, spec and factors come
 * from the row. A new Snowflake id is assigned, and the source is set to the automatic-generation
 * label. A type-4 order whose item code is "000" is then switched to a Db record.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Api.V2;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class ZyCfWindowViewModel : ListViewModel<object>
    {
        #region 私有方法
        /// <summary>
        /// 生成门诊费用记录
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="yzRecModel"></param>
        /// <returns></returns>
        MzYzCostRecViewModel SelYzDataToCostRec(int itemType, MzYzRecViewModel yzRecModel, dynamic rowData)
        {

            bool IsVisionDispart = true;
            string MinPackageUnit = "";
            // The quantity is the order's total in the row's own unit. For example, a TotalNum of
            // 3 stays 3, and it is used for Quantity, Money and OriginalNumber.
            decimal Quantity = yzRecModel.TotalNum;
            MinPackageUnit = rowData.Unit.ToString();
#pragma warning disable CS0162 // 检测到无法访问的代码
            if (IsVisionDispart == false && itemType != 4)
#pragma warning restore CS0162 // 检测到无法访问的代码
            {
                Quantity = Quantity * NumberUtil.ToDecimal(rowData.AMountPerPackage, 1);
                MinPackageUnit = rowData.MinUnit.ToString();
            }
            // Price and RetailPrice both take the row's Price. Money passes that same price and
            // the quantity to GetTotalAmount with 2 as its last argument. IsDispart carries the
            // local flag set above.
            MzYzCostRecViewModel model = new MzYzCostRecViewModel()
            {
                Id = SnowflakeTool.NextId(),
                YzCode = yzRecModel.YzCode,
                FareType = itemType,
                ItemCode = rowData.ItemCode,
                ItemName = rowData.ItemName,
                CostCategoryId = rowData.CostCategoryId,
                Quantity = Quantity,
                Price = NumberUtil.ToDecimal(rowData.Price),
                RetailPrice = NumberUtil.ToDecimal(rowData.Price),
                Spec = rowData.Spec,
                JiXing = rowData.JiXing,
                Unit = rowData.Unit,
                MinPackageNum = yzRecModel.MinPackageNum,
                MinPackageUnit = MinPackageUnit,
                MeterFactor = NumberUtil.ToDecimal(rowData.AMountPerPackage, 1),
                MzMeterFactor = NumberUtil.ToDecimal(rowData.MzMeterFactor, 1),
                PharmacyId = NumberUtil.ToLong(rowData.PharmacyId),
                ReceiveDeptId = yzRecModel.ReceiveDeptId,
                Source = "自动产生",
                Money = NumberUtil.GetTotalAmount(NumberUtil.ToDecimal(rowData.Price), Quantity, 2),
                OriginalNumber = Quantity,
                HospitalCode = Common.His.his.HospitalCode,
                IsDb = false,
                FlowNo = yzRecModel.FlowNo.ToString(),
                IsDispart = IsVisionDispart
            };

            // String.Equals is an ordinal, case-sensitive match, so only an exact "000" item code
            // on a type-4 order takes this branch.
            if (itemType == 4 && String.Equals(yzRecModel.ItemCode, "000"))
            {
                // A Db record takes its id and names from the order. Spec and dosage form are
                // blanked and the pharmacy id is zeroed, replacing the row values copied above.
                model.IsDb = true;
                model.DbId = yzRecModel.DbId;
                model.DbNames = yzRecModel.DbNames;
                model.Spec = "";
                model.JiXing = "";
                model.PharmacyId = 0;

            }
            return model;
        }

        #endregion
    }
}
