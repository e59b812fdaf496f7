/*
 * Turns each dynamic row in Items into an MzSettCostViewModel cost record and gathers the records,
 * in row order, into a local list. Each record gets a sequential order code and a new id from
 * SnowflakeTool, plus item fields copied from the row. The ordering department and doctor come
 * from the view model and are the same on every record.
 */
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.His.Models.Model;
using System.Dynamic;
using RenneZa.His.Models;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊划价收费 fragment
    /// </summary>
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        #region 保存
        /// <summary>
        /// 保存数据
        /// </summary>
        protected void Save()
        {
            List<MzSettCostViewModel> settCostList = new List<MzSettCostViewModel>();
            // 处理要保存的数据
            long index = 0;
            // The lambda captures index, so the counter carries across rows in Items order.
            Items.ForEach(c =>
            {
                var t = new MzSettCostViewModel();
                // The pre-increment makes the first row 1, so YzCode is "11"; the tenth row gives
                // "110".
                var yzNo = ++index;
                t.YzCode = $"1{yzNo}";
                t.YzCostRecId = 0;
                t.IsAdd = true;
                // SnowflakeTool.NextId is called once per row, so every record gets its own newly
                // drawn value.
                t.ItemSerialNumber = SnowflakeTool.NextId().ToString();
                // The null-conditional keeps a missing drugStockId as null instead of throwing.
                t.DrugStockId = c.drugStockId?.ToString();
                t.Sign = NumberUtil.ToInt(c.sign);
                t.ItemCode = c.itemCode;
                t.ItemName = c.itemName;
                t.Unit = c.unit;
                t.Quantity = NumberUtil.ToLong(c.amount);
                t.Price = NumberUtil.ToDecimal(c.price);
                t.ExecUnitPrice = NumberUtil.ToDecimal(c.execUnitPrice);
                t.Money = NumberUtil.ToDecimal(c.money);
                t.Specs = c.specs;
                t.CostCategoryType = c.chargeItemCategory;
                // Only financeCode is read through DataUtil.GetItemValue; the other fields use
                // direct dynamic member access.
                t.FinanceCode = DataUtil.GetItemValue(c, "financeCode");
                t.YbCode = c.ybCode;
                t.YbFareName = c.ybName;
                t.CountryYbCode = c.provincialYbCode;
                t.JiXing = c.dosageItemCategory;
                t.ReceiveDeptId = NumberUtil.ToLong(c.execDeptId);
                t.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                t.PrescriptionCode = "";
                t.FrequencyName = c.frequency;
                t.DrugWayName = c.administration;
                t.Dosage = c.dosage;
                t.DbName = c.pharmaceuticalName;
                t.DbId = NumberUtil.ToLong(c.pharmaceuticalCode);
                // nums and executionDeptId are called without ?., so a null value on any row
                // throws at runtime.
                t.FuShu = c.nums.ToString();
                t.PharmacyId = NumberUtil.ToLong(c.executionDeptId.ToString());
                t.PharmacyName = c.executionDeptName;
                // The sending department and doctor come from this view model, not from the row.
                t.SendDeptId = NumberUtil.ToLong(KaiDanKeShiCode);
                t.SendDoctorId = KaiDanDoctorValue;
                t.P0 = c.skinTestResult;
                t.P1 = c.dosageForm;
                t.P2 = c.jzName;
                t.P3 = c.speciesClass;
                t.P4 = c.itemGrade;
                t.P5 = c.gspCode;
                t.P6 = c.tradename;
                t.P7 = c.zfFt;
                t.P8 = c.ybClassCode1;
                t.P9 = c.deviceProductId;
                t.YbType = c.ybClass;
                settCostList.Add(t);
            });
        }
        #endregion
    }
}
