/*
 * Checks the drug entry form one field at a time and stops at the first failure with an error
 * message. When every check passes, it builds one PwDrugDetail from the selected search row and
 * the form values and appends it to DrugDetailList. It then clears the entry view and sets
 * YzThingFocus. Fields that the form does not supply are filled with fixed "否" flags.
 */
using System;
using RenneZa.His.Models.Db;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object>
    {
        /// <summary>
        /// The argument is not read. The checks run in source order, so only the first missing or
        /// invalid field is reported.
        /// </summary>
        internal void OnCommandAddDrug(object obj)
        {
            if (YiZhuNameSeachRow == null)
            {
                ShowErrorMsg("缺少医嘱名称！", IconType.Error);
                return;
            }
            if (RxUsedWayRowItem == null)
            {
                ShowErrorMsg("缺少给药途径！", IconType.Error);
                return;
            }
            if (RxFrquRowItem == null)
            {
                ShowErrorMsg("缺少用药频次！", IconType.Error);
                return;
            }
            // The dose must first parse as a decimal, so ToDecimal on the next check reads a valid
            // number.
            if (!NumberUtil.StrIsDecimal(SinDoscnt))
            {
                ShowErrorMsg("每次服用剂量只能为数字！", IconType.Error);
                return;
            }
            // A parsed value of zero or less, such as "0" or "-2", is rejected with the same
            // message as text that is not a number.
            if (NumberUtil.ToDecimal(SinDoscnt) <= 0)
            {
                ShowErrorMsg("每次服用剂量只能为数字！", IconType.Error);
                return;
            }
            // A null, empty or whitespace-only unit is treated as missing.
            if (SinDosunt == null || SinDosunt.Trim() == "")
            {
                ShowErrorMsg("缺少药品剂量单位！", IconType.Error);
                return;
            }
            // The drug count gets the same two-step check as the dose: it must be numeric, then
            // greater than zero.
            if (!NumberUtil.StrIsDecimal(DrugCnt))
            {
                ShowErrorMsg("药品数量只能为数字！", IconType.Error);
                return;
            }
            if (NumberUtil.ToDecimal(DrugCnt) <= 0)
            {
                ShowErrorMsg("药品数量只能为数字！", IconType.Error);
                return;
            }
            if (DrugDosunt == null || DrugDosunt.Trim() == "")
            {
                ShowErrorMsg("缺少药品单位！", IconType.Error);
                return;
            }
            if (DrugSpec == null || DrugSpec.Trim() == "")
            {
                ShowErrorMsg("缺少药品规格！", IconType.Error);
                return;
            }
            
            // Appending "" turns a null price class into an empty string, so Equals cannot throw.
            // "基层医保" maps to "1", "市医保" maps to "2", and any other value maps to "".
            string BasMednFlag = (YiZhuNameSeachRow.ChclPartPric + "").Equals("基层医保")? "1": (YiZhuNameSeachRow.ChclPartPric + "").Equals("市医保")? "2": "";
            // MedcDays truncates the absolute day difference and raises it to at least 1. For
            // example, a span of 2.5 days gives 2, and a same-day span gives 1. DrugSumamt is
            // retail price times count, so 12.5 × 3 = 37.5. DrugTotlcnt is count times PackCnt as
            // an integer, so 3 × 10 gives "30".
            PwDrugDetail Model = new PwDrugDetail()
            {
                MedListCodg = YiZhuNameSeachRow.Oid,   //药品目录编码
                FixmedinsHilistId = YiZhuNameSeachRow.Oid,  //与目录品种内部码
                HospPrepFlag = NConvert.DrugHospPrepFlag.否,  //是否为医院制剂
                RxItemTypeCode = RxItemTypeCode,      //药品类别编码
                RxItemTypeName = RxItemTypeName,      //药品类别名称
                MainMedcFlag = NConvert.DrugMainMedcFlag.否, //是否为主药
                UrgtFlag = NConvert.DrugUrgtFlag.否, //急诊标志 1是 0否
                BasMednFlag = BasMednFlag, //基药标志 0否，1国基药，2省基药
                ImpDrugFlag = NConvert.DrugImpDrugFlag.否, //是否为进口药品 0否 1是
                DrugGenname = YiZhuNameSeachRow.Pyjm, //药品通用名
                DrugDosForm = YiZhuNameSeachRow.SpecXh,
                DrugSpec = DrugSpec,
                PrdrName = YiZhuNameSeachRow.ChclManfName,  //生产单位
                MedcWayCodg = RxUsedWayCodg,
                MedcWayDscr = RxUsedWayName,
                MedcBegntime = MedcBegntime, //使用起始时间
                MedcEndtime = MedcEndtime, //使用终止时间
                MedcDays = Math.Abs((int)(MedcEndtime - MedcBegntime).TotalDays) < 1 ? 1: Math.Abs((int)(MedcEndtime - MedcBegntime).TotalDays),                            //使用天数
                DrugPric = NumberUtil.ToDecimal(YiZhuNameSeachRow.RetlPric), //药品单价
                DrugSumamt = (NumberUtil.ToDecimal(YiZhuNameSeachRow.RetlPric) * NumberUtil.ToDecimal(DrugCnt)), //药品总金额
                DrugCnt = NumberUtil.ToDecimal(DrugCnt),                             //药品数量
                DrugDosunt = DrugDosunt,                             //药品剂量单位
                DrugTotlcnt = (NumberUtil.ToDecimal(DrugCnt) * (int)NumberUtil.ToInt(YiZhuNameSeachRow.PackCnt)).ToString(), //药品总量
                DrugTotlcntEmp = SinDosunt,                          //药品总量备注
                SinDoscnt = NumberUtil.ToDecimal(SinDoscnt),                         //单次剂量数量
                SinDosunt = SinDosunt,                               //单次剂量单位
                UsedFrquCodg = RxFrquCodg,                           //用药频次编码
                UsedFrquName = RxFrquName,                           //用药频次名称
                HospApprFlag = NConvert.DrugHospApprFlag.否,  //医院审批标志
            };
            // The record is added only after every check has passed.
            DrugDetailList.Add(Model);
            // The view is cleared after the add so the next drug starts from an empty form.
            ClearDrugView();
            YzThingFocus = true;
        }
    }
}
