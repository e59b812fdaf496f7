/*
 * Builds one inpatient charge from a selected grid row and passes it to
 * YiZhuAddFareViewModel.SaveFare. The row's ItemClass sets the detail's item type, sign and stock
 * id, and for three classes an optional stock check can reject the item first. Shared fields and
 * the audit department are then filled, and the issuing doctor's name is found in
 * OpenDoctorDataList. When smart audit is in use and the patient's medical type is positive, each
 * detail also gets an order record holding one cost line. The method returns false when the stock
 * check rejects the item, otherwise true once the awaited save ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit;
using System.Linq.Expressions;
using RenneZa.Common.Helper;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class PatientFareViewModel : ListViewModel<object>
    {
        /// <summary>
        /// rowData is dynamic, so every member read from it is bound at run time, and a row without
        /// a member fails there, not at compile time.
        /// </summary>
        public async Task<bool> SaveFare(string pid, dynamic rowData, double quantity, DateTime createDate, string doctorId)
        {
            //是否智审key
            bool isSmartAuditKey = SmartAuditService.IsUse();
            //收费信息列表
            var yzList = new List<PatientYiZhuRec>();
            //处方信息
            var prescDetail = new ZyPrescriptionDetailExt();
            // Classes 1 and 2 both get ItemType "0". They differ in Sign (0 or 1) and in whether
            // the stock id comes from StockId or ItemCode.
            if ("ITEM_CLASS_1".Equals(rowData.ItemClass))
            {
                prescDetail.ItemType = "0";
                prescDetail.Sign = 0;
                prescDetail.DrugStockId = rowData.StockId.ToString();
                prescDetail.DosageForm = rowData.DosageForm;
            }
            else
            {
                if ("ITEM_CLASS_2".Equals(rowData.ItemClass))
                {
                    prescDetail.ItemType = "0";
                    prescDetail.Sign = 1;
                    prescDetail.DrugStockId = rowData.ItemCode;
                }
                else if ("ITEM_CLASS_3".Equals(rowData.ItemClass) || "ITEM_CLASS_4".Equals(rowData.ItemClass) || "ITEM_CLASS_5".Equals(rowData.ItemClass))
                {
                    // The check runs only when IsCheckYpInfo is set. A row with no matching entry
                    // in YaoPinDatas passes, and only a zero total or an empty retail number
                    // blocks it.
                    if (IsCheckYpInfo)
                    {
                        var yaopin = YaoPinDatas.FirstOrDefault(b => b.ChargeItemId == rowData.ZyPresDetailId);
                        if (yaopin != null)
                        {
                            int totalNumber = (int)yaopin.TotalNumber;
                            var retailNumber = Convert.ToString(yaopin.RetailNumber);
                            if (totalNumber == 0 || string.IsNullOrEmpty(retailNumber))
                            {
                                WdMessageBox.Alert(string.Format("药品名称：【{0}】 该药品库存不够不能添加。", rowData.ItemName), "ALERT_TITLE");
                                return false;
                            }
                        }
                    }
                    prescDetail.ItemType = "218";
                    prescDetail.Sign = 0;
                    prescDetail.DrugStockId = rowData.StockId.ToString();
                    prescDetail.DosageForm = rowData.DosageForm;
                }
            }

            prescDetail.IsBaby = "0";
            prescDetail.CostCategoryId = rowData.ChargeCategoryCode.ToString();
            prescDetail.ItemCode = rowData.ItemCode;
            prescDetail.ItemName = rowData.ItemName;
            prescDetail.Specs = rowData.Specification;
            prescDetail.Unit = rowData.Unit;
            prescDetail.UnitName = rowData.UnitName;
            prescDetail.Quantity = (decimal)quantity;
            // Formatting and then re-parsing rounds the price to the precision of the format.
            // ExecUnitPrice then copies that rounded value.
            prescDetail.Price = decimal.Parse(rowData.Price.ToString("PRICE_FORMAT"));
            prescDetail.ExecUnitPrice = prescDetail.Price;
            try
            {
                // A missing department id parses as "0". Text that cannot be parsed is swallowed,
                // so AuditDeptId keeps its prior value and the fallback below decides.
                prescDetail.AuditDeptId = long.Parse(rowData.ApprovingDepartmentId?.ToString() ?? "0");
            }
            catch (Exception)
            {
            }
            if (prescDetail.AuditDeptId == null || prescDetail.AuditDeptId == 0)
            {
                prescDetail.AuditDeptId = His.Common.His.his.DepartmentIdInt;
            }
            var prescDetailList = new List<ZyPrescriptionDetailExt>() { prescDetail };
            // The matched doctor's ItemName becomes SendDoctorName on every order record built
            // below.
            var tmp = OpenDoctorDataList.FirstOrDefault(b => b.PracticeDoctorCode == doctorId);
            string tmp1 = tmp.ItemName;
            var patientInfo = PatientInfo;
            //处方明细
            if (isSmartAuditKey)
            {
                //收费信息列表
                if (patientInfo.MedicalTypeCode > 0)
                {
                    // The list holds exactly one detail here, so at most one record is made, with
                    // YzNo 1.
                    for (int i = 0; i < prescDetailList.Count; i++)
                    {
                        var presc = prescDetailList[i];
                        // This runs before the cost line is built, and that line reads presc's
                        // CountryYbCode, CountryYbName and PayType.
                        HisUtils.GetYbMatchItemByCode(presc.ItemCode, presc);

                        var cost = new ObservableCollection<ZyYzCostRecExt>();
                        var yz = new PatientYiZhuRec
                        {
                            YzFareDatas = cost,
                            YzNo = 1 + i,
                            FyzNo = 0,
                            Virtue = 2,
                            SendDeptId = His.Common.His.his.DepartmentIdInt,
                            SendDoctorId = long.Parse(doctorId),
                            SendDoctorName = tmp1
                        };
                        // Price.Value needs Price to be set, and it always is, at the price step
                        // above.
                        var profess = new ZyYzCostRecExt
                        {
                            CostCategoryId = long.Parse(presc.CostCategoryId),
                            CountryYbCode = presc.CountryYbCode,
                            CountryYbName = presc.CountryYbName,
                            PayType = presc.PayType,
                            ItemCode = presc.ItemCode,
                            ItemName = presc.ItemName,
                            Quantity = presc.Quantity,
                            Price = presc.Price.Value,
                            Spec = presc.Specs,
                            UnitName = presc.Unit
                        };
                        // cost is the same collection object as yz.YzFareDatas, so adding to it
                        // after the record exists still shows up in the record.
                        cost.Add(profess);
                        yzList.Add(yz);
                    }
                }
            }

            //临床智审标识
            var useSmartAudit = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100086, "0", false);
            // yzList stays empty when smart audit is off or the medical type is not positive. A
            // null medical type is passed as 0.
            await YiZhuAddFareViewModel.SaveFare(pid, patientInfo.MedicalTypeCode.GetValueOrDefault(), patientInfo.Name,
                prescDetailList, yzList, YaoPinDatas, createDate, doctorId, useSmartAudit, Messager);
            return true;
        }
    }
}
