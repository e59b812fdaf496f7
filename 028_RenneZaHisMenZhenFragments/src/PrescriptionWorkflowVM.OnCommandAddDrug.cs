/*
 * Checks the drug-entry fields of the outpatient prescription view. When every check passes, it
 * builds a PwDrugDetail from the selected catalogue row and the entered dose, unit, route,
 * frequency and dates. It then appends the detail to DrugDetailList, clears the entry view and
 * sets the focus flag. A failed check shows a warning and returns before anything is built or
 * added.
 */
using System;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊处方业务
    /// </summary>
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {

        /// <summary>
        /// 加入药品明细列表
        /// </summary>
        /// <param name="obj"></param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void OnCommandAddDrug(object obj)
        {
            // Checks run in this fixed order and each failure returns at once, so one call shows
            // at most one warning, for the first missing or invalid field.
            if (YiZhuNameSeachRow == null)
            {
                ShowErrorMsg(@"请选择药品", IconType.Warning);
                return;
            }
            if (RxUsedWayRowItem == null)
            {
                ShowErrorMsg(@"请选择给药途径！", IconType.Warning);
                return;
            }
            if (RxFrquRowItem == null)
            {
                ShowErrorMsg(@"请选择药品频次！", IconType.Warning);
                return;
            }
            if (!NumberUtil.StrIsDecimal(SinDoscnt))
            {
                ShowErrorMsg(@"单次剂量应为数值！", IconType.Warning);
                return;
            }
            // The format check above has already passed, so this check only rejects zero and
            // negative doses, with the same message as a non-numeric value.
            if (NumberUtil.ToDecimal(SinDoscnt, 0) <= 0)
            {
                ShowErrorMsg(@"单次剂量应为数值！", IconType.Warning);
                return;
            }
            if (string.IsNullOrWhiteSpace(SinDosunt))
            {
                ShowErrorMsg(@"单位不能为空！", IconType.Warning);
                return;
            }
            if (!NumberUtil.StrIsDecimal(DrugCnt))
            {
                ShowErrorMsg(@"药品用量应为数值！", IconType.Warning);
                return;
            }
            // As with the single dose, a quantity that parses but is zero or negative is rejected
            // here.
            if (NumberUtil.ToDecimal(DrugCnt, 0) <= 0)
            {
                ShowErrorMsg(@"药品用量应为数值！", IconType.Warning);
                return;
            }
            if (string.IsNullOrWhiteSpace(DrugDosunt))
            {
                ShowErrorMsg(@"药品单位不能为空！", IconType.Warning);
                return;
            }
            if (string.IsNullOrWhiteSpace(DrugSpec))
            {
                ShowErrorMsg(@"规格不能为空！", IconType.Warning);
                return;
            }
            // The basic-drug flag comes from fsj_codg: "U" gives "1", "D" gives "0", and any other
            // value gives "". Concatenating with "" turns a null code into an empty string, so
            // Equals is never called on null.
            var isBasedrug = (YiZhuNameSeachRow.fsj_codg + "").Equals(@"U") ? "1" : ((YiZhuNameSeachRow.fsj_codg + "").Equals(@"D") ? "0" : "");
            var pwDrugdetail = new PwDrugDetail
            {
                MedListCodg = YiZhuNameSeachRow.fsj_codg,                     //药品代码
                FixmedinsHilistId = YiZhuNameSeachRow.hilist_id,              //医院目录id
                HospPrepFlag = "0",                                             //院内制剂标志
                RxItemTypeCode = RxItemTypeCode,                                //处方项目代码
                RxItemTypeName = RxItemTypeName,                                //处方项目名称
                MainMedcFlag = "0",                                             //主用药标志
                UrgtFlag = "0",                                                 //加急标志
                BasMednFlag = isBasedrug,                                       //基本用药标志
                ImpDrugFlag = "0",                                              //重点药品标志
                DrugGenname = YiZhuNameSeachRow.itm_name,                       //药品通用名称
                DrugDosForm = YiZhuNameSeachRow.dosform,                        //药品剂型
                DrugSpec = DrugSpec,                                            //药品规格
                PrdrName = YiZhuNameSeachRow.mfcorg,                            //生产厂家名称
                MedcWayCodg = RxUsedWayCodg,                                    //用药途径代码
                MedcWayDscr = RxUsedWayName,                                    //用药途径名称
                MedcBegntime = MedcBegntime,                                    //医嘱开始时间
                MedcEndtime = MedcEndtime,                                      //医嘱结束时间
            };
            // Whole days between start and end. The cast truncates and Math.Abs keeps reversed
            // dates positive. For example, 36 hours gives 1 day, and 20 hours gives 0, which is
            // raised to 1 below.
            var days = Math.Abs((int)(MedcEndtime - MedcBegntime).TotalDays);
            if (days < 1)
            {
                days = 1;
            }
            pwDrugdetail.MedcDays = days;                                       //药品用药天数
            pwDrugdetail.DrugPric = NumberUtil.ToDecimal(YiZhuNameSeachRow.ret_prc);//药品单价
            // The total amount is the catalogue unit price times the entered quantity, for example
            // 12.5 × 3 = 37.5.
            pwDrugdetail.DrugSumamt = pwDrugdetail.DrugPric * NumberUtil.ToDecimal(DrugCnt);//药品总价
            pwDrugdetail.DrugCnt = NumberUtil.ToDecimal(DrugCnt);               //药品总量（药品数量）
            pwDrugdetail.DrugDosunt = DrugDosunt;                               //药品总量单位
            // prcunt is read as an integer multiplier. The total dose count is the quantity times
            // this multiplier, stored as a string, for example 3 × 10 gives "30". Its unit is
            // taken from the single-dose unit rather than the quantity unit.
            int num = NumberUtil.ToInt(YiZhuNameSeachRow.prcunt);
            pwDrugdetail.DrugTotlcnt = (pwDrugdetail.DrugCnt * num).ToString();                      //药品总计量（剂量数）
            pwDrugdetail.DrugTotlcntEmp = SinDosunt;                                                 //药品总计量单位
            pwDrugdetail.SinDoscnt = NumberUtil.ToDecimal(SinDoscnt);                                //药品单次剂量
            pwDrugdetail.SinDosunt = SinDosunt;                                                      //药品单次剂量单位
            pwDrugdetail.UsedFrquCodg = RxFrquCodg;                                                  //用药频次代码
            pwDrugdetail.UsedFrquName = RxFrquName;                                                   //用药频次名称
            pwDrugdetail.HospApprFlag = "0";                                                         //医院审批标志
            // The detail is added before ClearDrugView runs, because every value it holds was read
            // from the entry fields that the reset clears.
            DrugDetailList.Add(pwDrugdetail);
            //重置药品录入视图
            ClearDrugView();
            //定位焦点
            YzThingFocus = true;
        }
    }
}
