using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.Common.Constant;
using RenneZa.His.Models;
using System.Net.NetworkInformation;
using static RenneZa.His.Common.His;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        /// <summary>
        /// Loads charge rows for the current QueryType, using type as that query's filter value.
        /// Because this is async void, every failure must be caught here or it would escape the
        /// caller.
        /// </summary>
        private async void Query(dynamic type)
        {
            // A null selection clears the displayed list and returns before the wait message is
            // set.
            if (type == null)
            {
                CostList = null;
                return;
            }
            try
            {
                WaitMessage = "正在加载...";
                string com = type == null ? null : type.ToString();
                // 患者科室 sends no filter value, so an empty selection is still a valid request for
                // it. Every other type needs one. This return still passes through the finally
                // block, which clears the wait message.
                if (string.IsNullOrEmpty(com) && QueryType != CostQueryType.患者科室)
                {
                    return;
                }
                // A Begin or End value that does not parse throws FormatException. The catch below
                // shows it to the user.
                DateTime begin = DateTime.Parse(Begin.ToString());
                DateTime end = DateTime.Parse(End.ToString());
                // This stays null when a date-based case cannot parse com. Null is then stored and
                // filtered like any other result.
                List<object> CostDatas = null;
                switch (QueryType)
                {
                    case CostQueryType.逐日明细:
                        if (DateTime.TryParse(com, out DateTime times))
                        {
                            // Covers the whole chosen day, 00:00:00 through 23:59:59. The outer
                            // range still goes along as startDate and endDate.
                            var startTime = times.Date.AddHours(0).AddMinutes(0).AddSeconds(0);
                            var endTime = times.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                            CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                            {
                                {"hospitalCode", his.HospitalCode},
                                {"zhuYuanNo", ZhuYuanNo},
                                 {"startDate",begin},
                                 {"endDate",end},
                                 {"startTime",startTime},
                                 {"endTime",endTime},
                            });
                        }
                        break;
                    // Unlike 逐日明细, the day's bounds replace the outer range as startDate and
                    // endDate. isHand narrows the rows to hand-entered charges.
                    case CostQueryType.手工计费:
                        if (DateTime.TryParse(com, out DateTime tim))
                        {
                            var startTime = tim.Date.AddHours(0).AddMinutes(0).AddSeconds(0);
                            var endTime = tim.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                            CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                            {
                                {"hospitalCode", his.HospitalCode},
                                {"zhuYuanNo", ZhuYuanNo},
                                 {"startDate",startTime},
                                 {"endDate",endTime},
                                 { "isHand",true}
                            });
                        }
                        break;
                    case CostQueryType.逐月明细:
                        if (DateTime.TryParse(com, out DateTime time))
                        {
                            // The month is taken from the parsed date. The day and time of that
                            // date are discarded.
                            var startTime = new DateTime(time.Year, time.Month, 1);
                            var startTimes = startTime.Date.AddHours(0).AddMinutes(0).AddSeconds(0);
                            // Number of days in the month. For a 30-day month this is 30, so the
                            // end below is day 1 plus 29 days, the 30th at 23:59:59. In a
                            // leap-year February it is 29.
                            var spans = startTime.AddMonths(1) - startTime;
                            var endTime = startTimes.Date.AddDays(spans.Days - 1).AddHours(23).AddMinutes(59).AddSeconds(59);
                            CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                            {
                                {"hospitalCode", his.HospitalCode},
                                {"zhuYuanNo", ZhuYuanNo},
                                 {"startDate",begin},
                                 {"endDate",end},
                                 {"startTime",startTimes},
                                 {"endTime",endTime},
                            });
                        }
                        break;
                    // com is passed as operateDt as the raw string, without parsing. 逐月处方 sends
                    // exactly the same request.
                    case CostQueryType.逐日处方:
                        CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                        {
                            {"hospitalCode", his.HospitalCode},
                            {"zhuYuanNo", ZhuYuanNo},
                             {"startDate",begin},
                             {"endDate",end},
                             {"operateDt",com},
                        });
                        break;
                    case CostQueryType.逐月处方:
                        CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                        {
                            {"hospitalCode", his.HospitalCode},
                            {"zhuYuanNo", ZhuYuanNo},
                             {"startDate",begin},
                             {"endDate",end},
                            {"operateDt",com},
                        });
                        break;
                    case CostQueryType.接单科室:
                        CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                        {
                            {"hospitalCode", his.HospitalCode},
                            {"zhuYuanNo", ZhuYuanNo},
                             {"startDate",begin},
                             {"endDate",end},
                             {"execDeptCode",com},
                        });
                        break;
                    case CostQueryType.开单科室:
                        CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                        {
                            {"hospitalCode", his.HospitalCode},
                            {"zhuYuanNo", ZhuYuanNo},
                             {"startDate",begin},
                             {"endDate",end},
                             {"deptCode",com},
                        });
                        break;
                    // No narrowing key is sent, only the patient and the outer range.
                    case CostQueryType.患者科室:
                        CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                        {
                            {"hospitalCode", his.HospitalCode},
                            {"zhuYuanNo", ZhuYuanNo},
                             {"startDate",begin},
                             {"endDate",end},
                        });
                        break;
                    case CostQueryType.操作员明细:
                        CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                        {
                            {"hospitalCode", his.HospitalCode},
                            {"zhuYuanNo", ZhuYuanNo},
                             {"startDate",begin},
                             {"endDate",end},
                             {"operatorCode",com},
                        });
                        break;
                    case CostQueryType.项目明细:
                        CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                        {
                            {"hospitalCode", his.HospitalCode},
                            {"zhuYuanNo", ZhuYuanNo},
                             {"startDate",begin},
                             {"endDate",end},
                             {"itemName",com},
                        });
                        break;
                    case CostQueryType.财务明细:
                        CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                        {
                            {"hospitalCode", his.HospitalCode},
                            {"zhuYuanNo", ZhuYuanNo},
                             {"startDate",begin},
                             {"endDate",end},
                             {"costType",com},
                        });
                        break;
                    case CostQueryType.分类明细:
                        CostDatas = await ZyPrescriptionDetailApi.ListCostDetail(new Dictionary<string, object>()
                        {
                            {"hospitalCode", his.HospitalCode},
                            {"zhuYuanNo", ZhuYuanNo},
                             {"startDate",begin},
                             {"endDate",end},
                             {"analysis2",com},
                        });
                        break;
                }
#if false // another version's row model method; the rows here are the route's plain JSON objects, which have no FillCustomFields
                CostDatas?.ForEach(c => c.FillCustomFields("UserName", "KsName", "PcName", "PfName", "YwCode"));
#endif
                // Assigns the property. The local variable of the same name shadows it.
                this.CostDatas = CostDatas;
                // Must run after the assignment, because the filter reads the CostDatas property.
                FilterCostDatas();
            }
            catch (Exception ex)
            {
                // Catches failures from date parsing, the request, or field filling.
                ShowErrorMsg("加载失败:" + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs on every exit, including the early return for an empty filter value.
                WaitMessage = null;
            }
        }
    }
}
