/*
 * Builds the list of orders that the current department can execute now, and gives each one an
 * execution cost and a reminder interval. GetAllItems filters allItems by department, time window,
 * status, fee and validity rules, then passes every kept order to CaculateItemIsCollect. That
 * method runs CaulateRunTimesinOneSeg for frequency caps and RemindSec, copies the resulting Costs
 * onto the order's fare rows, and blocks oxygen orders whose required data is incomplete. A
 * negative Costs marks an order that cannot be executed. PatientInfo.YzSupendDatas must be
 * assigned before the interval check reads it, and GetAllItems does this first. LoadAdvanceRecConf
 * separately requests advance-payment configuration and opens a payment dialog from the service
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Udp;
using RenneZa.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医嘱执行
    /// </summary>
    public partial class YiZhuExecuteViewModel : ListViewModel<dynamic>
    {
         /// <summary>
        /// 通过服务加载医嘱化验费用数据
        /// </summary>
        /// <param name="patientInfo"></param>
        /// <param name="money"></param>
        /// <param name="moduleId"></param>
        /// <returns></returns>
        public async Task<bool> LoadAdvanceRecConf(ZhuYuanRegisterInfo patientInfo, string money, int moduleId)
        {
            try
            {
                // A money string that is not numeric, or is null, throws here, and the catch then
                // returns false.
                var decmoney = decimal.Parse(money) * 100;
                // The dialog is opened from the callback, so the method returns true once the
                // request call returns, not when the dialog closes.
                Service.ReqServiceAsync(getServiceName(), SysconfigItem.Menzhen_Yijizou_LoadYzAdvanceRecConf, new MedicalRecordId(patientInfo.ZyNo), ret =>
            {
                if (ret.IsSuccess)
                {
                    var lis = ret.Result as List<ZyAdvancePaymentConf>;
                    // The payment dialog appears only when at least one configuration row comes
                    // back.
                    if (lis.Count > 0)
                    {
                        var diag = new ConfirmPayWindow(true, patientInfo.ZyNo);
                        diag.moduleId = moduleId;
                        diag.InitByZyConfInfo(patientInfo, lis);
                        diag.ShowDialogX();
                    }
                }
            });

                return true;
            }
            catch (Exception e)
            {
                Log.E(e.Message);
                return false;
            }

        }
        public bool IsYiZhuRecSelected(object item)
        {
            // Unboxes the item directly, so a null or non-bool argument throws instead of
            // returning false.
            if ((bool)item)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region 医嘱执行的获取医嘱逻辑

        /// <summary>
        /// 获取当前病人的可执行医嘱
        /// </summary>
        /// <returns></returns>
        public override List<dynamic> GetAllItems()
        {
            List<dynamic> newList = new List<dynamic>();
            // The fee-addition switch is read once and used by the filter below for orders where
            // IsZt is set.
            bool ztAddFare = BaseConfInfo.SystemConfigInfo.ZtAddFare == 1;
            #region 低值医嘱处理 取执行记录的状态(1,2)

            IEnumerable<IGrouping<long?, PatientYiZhuRec>> IsCreateYiZhuRecList = null;
            // Built only from the selected rows, and only when allItems has entries; otherwise it
            // stays null.
            if (allItems?.Count > 0)
            {
                var lveRuns = allItems.Where(a => a.IsSelected);

                {
                    IsCreateYiZhuRecList = YiZhuDateUtil.GetIsCreateSblYpList(lveRuns.ToList());

                }
            }
            #endregion 低值医嘱处理 取执行记录的状态(1,2)
            // Must run before the per-order calculations, because
            // CaulateIfYiZhuExceedIntervalTimes looks up pause periods through
            // PatientInfo.YzSupendDatas.
            PatientInfo.YzSupendDatas = YzSupendDatas;
            // Keeps orders from this department that are due by EndTime (next perform time, else
            // send date). Their status must be normal, reorganised or unaudited, and they must not
            // be in perform status. They need positive IntervalPerformTimes and IntervalNum and
            // must be due before InvalidDate. IsZt orders are kept only when fee addition is on
            // and they carry fares. Virtue 2–4 orders with Status 3 are dropped.
            var tempList = allItems.Where(a => a.SendDeptId == His.DepartmentIdInt && (a.NextPerformTime ?? a.SendDate) <= EndTime &&
            !(a.Virtue >= 2 && a.Virtue <= 4 && a.Status == 3)
                && ((a.Virtue == 1 && a.Status != 3 && ((a.Status != WZhuYuanYiZhuStatus.V停止 && a.Status != WZhuYuanYiZhuStatus.V取消 && a.Status != WZhuYuanYiZhuStatus.V撤销) || ((a.IsZt && !(a.IsZt && ztAddFare) || (null == a.YzFareDatas || a.YzFareDatas.Count <= 0))))) || (a.Virtue >= 2 && a.Virtue <= 4))
                && ((a.Status == WZhuYuanYiZhuStatus.V正常 ||
                a.Status == WZhuYuanYiZhuStatus.V重整 ||
                a.Status == WZhuYuanYiZhuStatus.V未审核) &&
                !a.IsPerformStatus && (!a.IsZt || (a.IsZt && ztAddFare && a.YzFareDatas?.Count > 0))
                 && a.IntervalPerformTimes > 0 && a.IntervalNum > 0
                && ((a.NextPerformTime != null && a.NextPerformTime != null) ? a.NextPerformTime < a.InvalidDate : (a.SendDate) <= a.InvalidDate))).ToList();

            // GroupBy keeps groups in order of first appearance, so the result lists orders with
            // the same ChangZhuZhanTingData next to each other.
            var groupZt = tempList.GroupBy(s => s.ChangZhuZhanTingData).ToList();

            foreach (var xx in groupZt)
            {
                var listss = xx.ToList();
                foreach (var yzItem in listss)
                {
                    newList.Add(yzItem);

                    // Each order gets its Costs and RemindSec set as it is added. The list
                    // therefore comes back already evaluated.
                    CaculateItemIsCollect(yzItem);
                }
            }
            return newList;

        }

        /// <summary>
        /// 对皮试药品分类计算cost（药品下面的皮试不可执行后面两次的执行）
        /// </summary>
        /// <param name="indexs"></param>
        public void CaculatePiShiCost(List<int> indexs)
        {
            // indexs.First() throws on an empty list. The first index is taken as the drug row
            // whose following rows are marked.
            var yiZhuRow = allItems[indexs.First()];
            var nextIndex = indexs.First() + 1;
            while (nextIndex < allItems.Count)
            {
                var item = allItems[nextIndex];
                // The walk stops at the next standalone (CombNo <= 0) Virtue 1 row with the same
                // ItemCode and a non-ONCE frequency. That row and everything after it are left
                // unchanged. With no such row, the walk reaches the end of the list.
                if (item.CombNo <= 0 && item.Virtue == 1 &&
                    string.Equals(item.ItemCode, yiZhuRow.ItemCode) && !string.Equals(item.FrequenceCode, "ONCE"))
                {
                    break;
                }

                // Every row passed gets minus the count minus one. For example, two indexes give
                // Costs = -3, which always marks the row as not executable.
                item.Costs = 0 - Math.Abs(indexs.Count) - 1;
                nextIndex++;
            }
        }

        /// <summary>
        ///  频次为ONCE的 需判断是否在执行记录 中有停止记录
        ///  若有停止医嘱 则不可执行
        /// </summary>
        /// <param name="yzItem"></param>
        public void CaulateStopOnce(PatientYiZhuRec yzItem)
        {
            // Any operation record with the same YzNo blocks the order. When none exists, Costs is
            // left as it was.
            var stopYzOpRec = PatientInfo.ZyYzOperateRecs.FirstOrDefault(a => a.YzNo == yzItem.YzNo);
            if (null != stopYzOpRec)
            {
                yzItem.Costs = -1;
                return;
            }
        }

        /// <summary>
        /// 计算医嘱时间内已经生成的执行次数
        /// 如果超过停止时间 则不可选 cost = -1
        /// </summary>
        /// <param name="yzItem"></param>
        /// <returns></returns>
        public void CaulateIfYiZhuExceedIntervalTimes(PatientYiZhuRec yzItem)
        {
            // Uses the next perform time when set, otherwise the send date, as the moment being
            // checked.
            DateTime runDate = yzItem.NextPerformTime ?? Convert.ToDateTime(yzItem.SendDate);

            // Both ends of a pause period count as inside it, so a run time exactly on BeginDate
            // or EndDate is blocked.
            var pauseDay = PatientInfo.YzSupendDatas.FirstOrDefault(a => (runDate.CompareTo(a.BeginDate)) >= 0 && (a.EndDate.CompareTo(runDate) >= 0));
            if (null != pauseDay)
            {
                yzItem.Costs = -1;
                return;
            }
            // Counts calendar spans, inclusive of the send day. A run 2 days and 5 hours after the
            // send date gives Days = 2, so dayCount = 3.
            long dayCount = (((TimeSpan)(runDate - Convert.ToDateTime(yzItem.SendDate))).Days + 1);
            {
                // Recorded for every order that is not paused, before the count comparison,
                // whatever its outcome.
                PatientInfo.YzNewItemPerformList.Add(runDate.ToString(E.ConstStr.CONSTNL_YYYY_MM_DD_HH_MM_SS));
            }

            // Expected total runs up to runDate. With IntervalPerformTimes 2, IntervalNum 1, a
            // per-run factor of 1 and dayCount 3, t = 6.
            long t = (long)yzItem.IntervalPerformTimes * (long)(yzItem.IntervalNum * YiZhuCodeUtil.GetTimesRunOne(yzItem)) * dayCount;
            // Only an exact match resets Costs to 0; any other value is left untouched.
            if (yzItem.Costs == t)
            {
                yzItem.Costs = 0;
                return;
            }

            return;
        }

        /// <summary>
        /// 计算医嘱在一天之中(当日总执行次数)可以执行的次数
        /// cost小于0 则不可执行
        /// </summary>
        /// <param name="yzItem"></param>
        /// <returns></returns>
        public void CaulateRunTimesinOneSeg(PatientYiZhuRec yzItem)
        {
            string fCode = yzItem.FrequenceCode;
            // Per-code caps on Costs, checked before the reminder is set: QD 1, QOD 2, BID 3, TID
            // 4, QID 5, BTID 6, QK 8. Reaching the cap blocks the order. Codes not listed here
            // have no cap in this step.
            if ((PatientYiZhuRec.QD.Equals(fCode) && yzItem.Costs >= 1)
                || (PatientYiZhuRec.QOD.Equals(fCode) && yzItem.Costs >= 2)
                || (PatientYiZhuRec.BID.Equals(fCode) && yzItem.Costs >= 3)
                || (PatientYiZhuRec.TID.Equals(fCode) && yzItem.Costs >= 4)
                || (PatientYiZhuRec.QID.Equals(fCode) && yzItem.Costs >= 5)
                || (PatientYiZhuRec.BTID.Equals(fCode) && yzItem.Costs >= 6)
                || (PatientYiZhuRec.QK.Equals(fCode) && yzItem.Costs >= 8))
            {
                yzItem.Costs = -1;
                return;
            }

            // Every matched frequency code returns after setting RemindSec. Only unmatched codes
            // reach the interval check at the end.
            if ((PatientYiZhuRec.Q2H.Equals(fCode) || PatientYiZhuRec.Q3H.Equals(fCode) || PatientYiZhuRec.Q4H.Equals(fCode) || PatientYiZhuRec.Q6H.Equals(fCode) || PatientYiZhuRec.Q8H.Equals(fCode)))
            {
                yzItem.RemindSec = GetMinTimeBylong(yzItem.IntervalNum.ToString());
                return;
            }

            if (PatientYiZhuRec.Q12H.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 12;
                return;
            }

            if (PatientYiZhuRec.Q1H.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 1;
                return;
            }

            if (PatientYiZhuRec.QD.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 24;
                return;
            }

            if (PatientYiZhuRec.BID.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 12;
                return;
            }

            if (PatientYiZhuRec.TID.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 8;
                return;
            }

            if (PatientYiZhuRec.QID.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 6;
                return;
            }

            if (PatientYiZhuRec.BTID.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 4;
                return;
            }

            if (PatientYiZhuRec.QOD.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 24;
                return;
            }

            if (PatientYiZhuRec.QK.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 3;
                return;
            }

            if (PatientYiZhuRec.QW.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 24 * 7;
                return;

            }
            if (PatientYiZhuRec.IM.Equals(fCode))
            {
                yzItem.RemindSec = 60 * 60 * 24;
                return;

            }
            if (PatientYiZhuRec.AH.Equals(fCode))
            {
                if (string.Equals(yzItem.IntervalDt, "y"))
                {
                    // Seconds until the next midnight. At 22:00:00 this gives 7200.
                    yzItem.RemindSec = (int)((DateTime.Now.Date).AddDays(1) - DateTime.Now).TotalSeconds;
                    return;
                }
                else
                {
                    var now = DateTime.Now;
                    // Seconds until the next full hour. At 14:20:30 the target is 15:00:00, which
                    // gives 2370.
                    yzItem.RemindSec = (int)((now.Date).AddHours(now.Hour + 1) - now).TotalSeconds;
                    return;
                }
            }

            if (PatientYiZhuRec.H.Equals(fCode) && ("0".Equals(yzItem.IntervalNum.ToString()) || yzItem.IntervalNum.ToString() == null
                || !("0".Equals(yzItem.IntervalNum.ToString()) || yzItem.IntervalNum.ToString() == null)))
            {
                // The reminder comes from GetMinTimeBylong applied to IntervalNum multiplied by
                // the per-run factor from GetTimesRunOne.
                long param_argw2 = GetMinTimeBylong((yzItem.IntervalNum * YiZhuCodeUtil.GetTimesRunOne(yzItem)).ToString());
                yzItem.RemindSec = param_argw2;
                return;
            }

            if (PatientYiZhuRec.H.Equals(fCode) && !("0".Equals(yzItem.IntervalNum.ToString()) || yzItem.IntervalNum.ToString() == null))
            {
                yzItem.Costs = -1;
                return;

            }

            // Reached only by frequency codes not handled above. Orders from GetAllItems already
            // satisfy both conditions, so the -1 branch matters for other callers.
            if ((yzItem.IntervalPerformTimes > 0) && (yzItem.IntervalNum > 0))
            {
                CaulateIfYiZhuExceedIntervalTimes(yzItem);
            }
            else
            {
                yzItem.Costs = -1;
            }
            return;

        }


        /// <summary>
        /// 计算明细医嘱药品是否可收费的cost
        /// 计算皮试药品的cost
        /// 计算医嘱在一天之中可以执行的次数sids
        /// </summary>
        /// <param name="yzItem"></param>
        /// <returns></returns>
        public void CaculateItemIsCollect(PatientYiZhuRec yzItem)
        {
            #region 计算医嘱在一天之中可以执行的次数sids
            // Runs first, so the fare rows below receive Costs as it stands after the frequency
            // step.
            CaulateRunTimesinOneSeg(yzItem);
            #endregion
            #region 明细医嘱费用不可收费的costs为-1
            if (yzItem.YzFareDatas?.Count > 0)
            {
                foreach (var itemss in yzItem.YzFareDatas)
                {
                    // Fares get the order's current Costs. The oxygen check below changes only the
                    // order's own Costs, not these copies.
                    itemss.Cost = yzItem.Costs;
                }
            }

            // Orders needing oxygen data stay executable only when IsCanFillTubeData reports every
            // required field present.
            if (yzItem.IsNeedFillOxyData())
            {
                int res = IsCanFillTubeData(yzItem);
                if (res == 0)
                {
                    yzItem.Costs = -1;
                }
            }
            #endregion
        }
        /// <summary>
        /// 获取当前医嘱必要字段是否已经录入
        /// </summary>
        /// <param name="yzRecord"></param>
        /// <returns></returns>
        public int IsCanFillTubeData(PatientYiZhuRec yzRecord)
        {
            if (yzRecord.IsNeedFillOxyData())
            {
                // A missing YzOxyRec makes every field compare as null, so the check fails. Flow
                // value must be set and non-zero only for normal-status orders. The remaining
                // fields are required for any status.
                if ((yzRecord.Status == WZhuYuanYiZhuStatus.V正常 && ((yzRecord.YzOxyRec?.FlowValue == null) || yzRecord.YzOxyRec?.FlowValue == 0)) ||
                    yzRecord.YzOxyRec?.OuterDiameter == null || yzRecord.YzOxyRec?.SubPosition == null || yzRecord.YzOxyRec?.IsIntubationCuff == null ||
                    yzRecord.YzOxyRec?.IntubationCuff == null || yzRecord.YzOxyRec?.ActiveHumidifier == null ||
                    yzRecord.YzOxyRec?.MarginOfDanger == null || yzRecord.YzOxyRec?.ResponsiblityDoctor == null)
                {
                    // 0 means a required field is missing.
                    return 0;
                }
                // 1 is returned only when oxygen data is needed and complete.
                return 1;
            }
            // Orders that need no oxygen data also return 0, so callers must check
            // IsNeedFillOxyData first, as CaculateItemIsCollect does.
            return 0;
        }
        #endregion

    }
}
