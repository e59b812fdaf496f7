/*
 * Builds the suspension periods of a medical order and loads the selected order's fee and
 * execution rows into view-model properties. CalculateStopSpan pairs the doctor's suspend and
 * resume records into date spans. The two row loaders read YiZhuInfoRow and publish its lists
 * together with count captions. LoadYzOptLogData fetches the operation records that
 * CalculateStopSpan consumes.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuExecuteViewModel : ListViewModel<ExpandoObject>
    {
        #region 计算停药时间跨度

        //计算停药时间跨度
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<YzSupendDate> CalculateStopSpan(List<ZyYzOperateRec> optLogDatas, PatientYiZhuRec yzItem, DateTime startTime, DateTime lastTime)
        {
            List<YzSupendDate> yzSpans = new List<YzSupendDate>();

            if (optLogDatas != null && optLogDatas.Count > 0)
            {
                // Only this order's suspend and resume records are kept. FindAll keeps the list's
                // order, and the loop below pairs records by position, not by OpType.
                List<ZyYzOperateRec> stoppedOrgStopDatas = optLogDatas.FindAll(m => m.RegisterId == yzItem.RegisterId && m.YzNo == yzItem.YzNo && (m.OpType == (int)YiZhuOptType.DoctorSuspend || m.OpType == (int)YiZhuOptType.DoctorSuspendBack));
                if (stoppedOrgStopDatas != null && stoppedOrgStopDatas.Count > 0)
                {
                    int dateCounts = stoppedOrgStopDatas.Count();
                    bool isDoubleStopLog = dateCounts % 2 == 0;

                    // j advances twice per pass: record j opens a span and record j+1 closes it.
                    // With three records, the spans are [0,1] and [2,lastTime].
                    for (int j = 0; j < dateCounts; j++)
                    {
                        YzSupendDate span = new YzSupendDate();
                        yzSpans.Add(span);

                        span.BeginDate = stoppedOrgStopDatas[j].OperateTime;
                        j++;
                        // Only an odd count reaches this point with j equal to dateCounts, so the
                        // final unmatched suspension stays open until lastTime.
                        if (j < dateCounts | isDoubleStopLog)
                        {
                            span.EndDate = stoppedOrgStopDatas[j].OperateTime;
                        }
                        else
                        {
                            span.EndDate = lastTime;
                        }
                    }
                }
            }
            return yzSpans;
        }
        #endregion


        #region 加载费用和加载执行数据

        [MethodImpl(MethodImplOptions.NoInlining)]
        void LoadYzRowFareData()
        {
            PatientYiZhuRec curYzInfo = YiZhuInfoRow;
            if (curYzInfo == null)
            {
                this.YiZhuFareDatas = null;
                return;
            }
            // Each fee row is given the order's own execute count before the list is published.
            foreach (var c in curYzInfo.YzFareDatas)
            {
                c.ExecuteCount = curYzInfo.ExecuteCount;
            }
            int curFareCount = curYzInfo.YzFareDatas.Count;
            this.YiZhuFareDatas = curYzInfo.YzFareDatas;
            this.YiZhuFareCountInfo = string.Format("费用明细记录：{0}条", curFareCount);
            if (curFareCount > 0)
            {

                ZyYzCostRecExt curFareRow = curYzInfo.YzFareDatas[0];
                // Only the first fee row decides whether the order is shown as herbal medicine.
                // IsZhongYao is only ever set to true here.
                if (curFareRow.Flag == 0 && curFareRow.FareType == (int)FareType.ZhongCaoYao)
                {
                    this.IsZhongYao = true;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void LoadYzRowExecuteData()
        {
            PatientYiZhuRec curYzInfo = YiZhuInfoRow;
            if (curYzInfo == null)
            {
                // Unlike fee loading, a missing row leaves the previously shown execution data in
                // place.
                return;
            }
            this.YzExecuteDatas = curYzInfo.YzExecuteDatas;
            // A null execution list is reported as 0 records.
            this.YiZhuExecuteCountInfo = string.Format("执行记录：{0}条", curYzInfo.YzExecuteDatas?.Count ?? 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static async Task<List<ZyYzOperateRec>> LoadYzOptLogData(List<long> yzCodes, string patientKey)
        {
            // Posts the order numbers and the patient key as JSON and returns the resulting
            // operation records.
            return await Renneza.Service.Client.ServiceRequestV2.Post("iZhuYuanYz/YZDocApp/queryYZOptRecList").Json().Add("yzNoList", yzCodes, false).Add("registerId", patientKey, false).RequestList<ZyYzOperateRec>(ServiceName.Current);
        }

        #endregion
    }
}
