/*
 * These handlers react to edits of YiZhuEditRow by pushing its receiving department and quantities
 * down to its fee records (YzFareDatas) and sub-orders. TemplateDeptChanged copies ReceiveDeptId.
 * TotalCountChanged and OnceCountChanged choose a quantity and hand it to SetQuantity, which
 * writes Quantity and SingleNum onto the fee records. Each handler reads YiZhuEditRow rather than
 * its argument, and stops without changes when the row or its fee list is null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common.Utils;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice {
    
    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject> {

        #region 模版选择的科室为模版的科室
        [MethodImpl(MethodImplOptions.NoInlining)]
        void TemplateDeptChanged(object obj) {
            if (YiZhuEditRow == null || YiZhuEditRow.YzFareDatas == null) {
                return;
            }

            var patientYiZhuRec = YiZhuEditRow;
            if (patientYiZhuRec == null || patientYiZhuRec.YzFareDatas == null || patientYiZhuRec.ReceiveDeptId == 0) {
                return;
            }

            // Propagation happens only when FyzNo is 0; otherwise nothing is changed.
            if (patientYiZhuRec.FyzNo == 0) {
                var subYiZhus = QuerySubYiZhuInfo(patientYiZhuRec.YzNo);
                // A null result from QuerySubYiZhuInfo is treated as an empty list.
                foreach (var item in subYiZhus ?? new List<PatientYiZhuRec>()) {
                    item.ReceiveDeptId = patientYiZhuRec.ReceiveDeptId;
                }

                foreach (var fare in patientYiZhuRec.YzFareDatas) {
                    fare.ReceiveDeptId = patientYiZhuRec.ReceiveDeptId;
                }
            }
        }

        #endregion

        #region 模版设置的总量统一设为医嘱的剂量
        [MethodImpl(MethodImplOptions.NoInlining)]
        void TotalCountChanged(object obj) {
            var patientYiZhuRec = YiZhuEditRow;
            var yzType = RowTypeName(patientYiZhuRec);

            if (patientYiZhuRec == null || patientYiZhuRec.YzFareDatas == null || patientYiZhuRec.TotalNum == null) {
                return;
            }

            // For non-drug rows, isMustUpdate is true, so every fee record gets TotalNum. Drug
            // rows are left unchanged here.
            if ("药品".Equals(yzType) == false) {
                SetQuantity(patientYiZhuRec.YzFareDatas, patientYiZhuRec.TotalNum.Value, null, true);
            }
            
        }
        #endregion

        #region 根据不同的医嘱类型中的单次剂量，显示不同医嘱单次剂量
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnceCountChanged(object obj) {
            var patientYiZhuRec = YiZhuEditRow;
            if (patientYiZhuRec == null || patientYiZhuRec.YzFareDatas == null) {
                return;
            }
            decimal? numStr = null;

            var yzType = RowTypeName(patientYiZhuRec);
            // For these types, or when both counts are editable, TotalNum is recomputed and used
            // as the quantity.
            if ("一般治疗类".Equals(yzType) || "特殊同意书类".Equals(yzType) || "输血类".Equals(yzType) ||
                   "草药".Equals(yzType) || (patientYiZhuRec.IsOnceCountEdit && patientYiZhuRec.IsTotailCountEdit)) {
                patientYiZhuRec.TotalNum = CalculateTotalNumberUtil.CalcTotalNum(patientYiZhuRec,yzType);
                numStr = patientYiZhuRec.TotalNum;
            }

            // A null or zero total falls back to SingleNum. For example, a computed total of 0
            // with SingleNum 2 gives a quantity of 2.
            if (numStr == null || numStr == 0.0m)
                numStr = patientYiZhuRec.SingleNum;

            SetQuantity(patientYiZhuRec.YzFareDatas, numStr, patientYiZhuRec.SingleNum);
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetQuantity(ObservableCollection<ZyYzCostRecExt> fareDatas, decimal? quantity, decimal? singleNum, bool isMustUpdate = false) {
            var patientYiZhuRec = YiZhuEditRow;
            if (patientYiZhuRec == null || patientYiZhuRec.YzFareDatas == null) {
                return;
            }

            // 长嘱执行量根据长嘱单次剂量变化
            if (patientYiZhuRec.Virtue == 1) {    
                // When Virtue is 1, the passed quantity is ignored. decimal.Parse throws on null
                // or non-numeric text.
                quantity = decimal.Parse(patientYiZhuRec.LongSingleQuantity);
            }

            foreach (var costRec in fareDatas ?? new ObservableCollection<ZyYzCostRecExt>()) {
                // The flag is sticky. With isMustUpdate false, records before the first "一类医保"
                // record are skipped, and that record and all later ones are updated.
                if (!isMustUpdate && "一类医保".Equals(costRec.Farely)) {
                    isMustUpdate = true;
                }

                if (isMustUpdate) {
                    var yzType = RowTypeName(patientYiZhuRec);
                    if ("中药草药".Equals(yzType) || "中药丸药".Equals(yzType) || "中药饮片".Equals(yzType)) {
                        // ?? binds looser than *. For example, quantity 3 and SingleNum 2 give 6,
                        // while a null SingleNum gives 1. A null or non-positive quantity leaves
                        // Quantity unchanged.
                        if (quantity > 0)
                            costRec.Quantity = quantity * costRec.SingleNum ?? 1;
                    } else {
                        if (quantity > 0)
                            costRec.Quantity = quantity.Value;

                        // SingleNum is only overwritten when positive, so the null passed by
                        // TotalCountChanged keeps the existing value.
                        if (singleNum > 0)
                            costRec.SingleNum = singleNum;
                    }
                }
            }
        }
    }
}
