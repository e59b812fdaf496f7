/*
 * Adds one drug line to the list of drug details being prescribed. It checks the selected
 * catalogue row and the entry fields in a fixed order, and stops at the first failure with an
 * error message. It then turns the row's category text into a flag, works out the number of days
 * and the totals, and builds a PwDrugDetail from the catalogue row plus the form fields. Finally
 * it appends the detail to PwDrugDetailList, clears the entry fields and sets the focus flag so
 * another drug can be entered.
 */
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Command handler: nothing is added unless every check passes, so the list never receives
        /// a partly filled line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandAddPwDrug(object obj)
        {
            //验证 药品名称
            if (PwYiZhuNameSeachRow == null)
            {
                ShowErrorMsg("请选择药品"); return;
            }
            if (RxUsedWayRowItem == null)
            {
                ShowErrorMsg("请选择用药途径"); return;
            }
            if (RxFrquRowItem == null)
            {
                ShowErrorMsg("请选择用药频次"); return;
            }
            // The text must parse as a decimal before the next check converts it. The next check
            // then rejects zero and negative values.
            if (!NumberUtil.StrIsDecimal(PwSinDoscnt))
            {
                ShowErrorMsg("用药剂量必须是数字"); return;
            }
            if (NumberUtil.ToDecimal(PwSinDoscnt) <= 0)
            {
                ShowErrorMsg("用药剂量不能为0或空"); return;
            }
            if (string.IsNullOrWhiteSpace(PwSinDosunt))
            {
                ShowErrorMsg("单次用量单位不能为空"); return;
            }
            if (!NumberUtil.StrIsDecimal(PwDrugCnt))
            {
                ShowErrorMsg("药品数量必须是数字"); return;
            }
            if (NumberUtil.ToDecimal(PwDrugCnt) <= 0)
            {
                ShowErrorMsg("药品数量不能为0或空"); return;
            }
            if (string.IsNullOrWhiteSpace(PwDrugDosunt))
            {
                ShowErrorMsg("药品剂量单位不能为空"); return;
            }
            if (string.IsNullOrWhiteSpace(PwDrugSpec))
            {
                ShowErrorMsg("药品规格不能为空"); return;
            }

            // Appending an empty string turns a null flag into "", so Equals below cannot throw.
            string BasMednFlag = PwYiZhuNameSeachRow.BasMednFlag + "";
            if (BasMednFlag.Equals("西药"))
            {
                BasMednFlag = "1";
            }
            else if (BasMednFlag.Equals("中成药"))
            {
                BasMednFlag = "0";
            }
            else
            {
                // Any category other than the two matched texts, including null, gets an empty
                // flag.
                BasMednFlag = "";
            }
            //用药天数，最少1天
            int medcDays = Math.Abs((int)(MedcEndtime - MedcBegntime).TotalDays);
            // A zero result, such as a same-day course, is raised to the minimum of 1 day.
            if (medcDays < 1)
            {
                medcDays = 1;
            }
            // Units per pack from the catalogue row, used to turn the entered quantity into a
            // total.
            int packCnt = NumberUtil.ToInt(PwYiZhuNameSeachRow.PackCnt);
            // Fields the form does not offer, such as hospital preparation, main drug, urgent and
            // key drug, are fixed to "0".
            PwDrugDetail detail = new PwDrugDetail
            {
                //药品目录代码 
                MedListCodg = PwYiZhuNameSeachRow.MedListCodg,
                //医院制剂许可证号
                FixmedinsHilistId = PwYiZhuNameSeachRow.FixmedinsHilistId,
                //医院制备标志
                HospPrepFlag = "0",
                //药品类别代码
                RxItemTypeCode = RxItemTypeCode,
                //药品类别名称
                RxItemTypeName = RxItemTypeName,
                //主药处方标识
                MainMedcFlag = "0",
                //急抢救药品标志
                UrgtFlag = "0",
                //基药标识
                BasMednFlag = BasMednFlag,
                //重点药品标志
                ImpDrugFlag = "0",
                //药品通用名称
                DrugGenname = PwYiZhuNameSeachRow.DrugGenname,
                //药品剂型
                DrugDosForm = PwYiZhuNameSeachRow.DrugDosForm,
                //药品规格
                DrugSpec = PwDrugSpec,
                //生产厂家
                PrdrName = PwYiZhuNameSeachRow.PrdrName,
                //用药时间途径代码
                MedcWayCodg = RxUsedWayCodg,
                //用药时间途径说明
                MedcWayDscr = RxUsedWayName,
                //用药起始时间
                MedcBegntime = MedcBegntime,
                //用药结束时间
                MedcEndtime = MedcEndtime,
                //用药天数
                MedcDays = medcDays,
                //药品单价
                DrugPric = NumberUtil.ToDecimal(PwYiZhuNameSeachRow.DrugPric),
                //药品数量
                DrugCnt = NumberUtil.ToDecimal(PwDrugCnt),
                //药品剂量单位
                DrugDosunt = PwDrugDosunt,
                //总量
                DrugTotlcnt = (NumberUtil.ToDecimal(PwDrugCnt) * packCnt).ToString(),
                //单次剂量（饮用水量）
                DrugTotlcntEmp = PwSinDosunt,
                //单次用药剂量
                SinDoscnt = NumberUtil.ToDecimal(PwSinDoscnt),
                //单次剂量单位
                SinDosunt = PwSinDosunt,
                //用药频次代码
                UsedFrquCodg = RxFrquCodg,
                //用药频次名称
                UsedFrquName = RxFrquName,
                //医院审批标识
                HospApprFlag = HospApprFlag ? "1" : "0"
            };
            //药品总金额
            detail.DrugSumamt = detail.DrugPric * detail.DrugCnt;
            PwDrugDetailList.Add(detail);

            // Runs only after the add, so a failed check leaves the user's input in place to
            // correct.
            ClearPwDrugView();
            PwYzThingFocus = true;
        }
    }
}
