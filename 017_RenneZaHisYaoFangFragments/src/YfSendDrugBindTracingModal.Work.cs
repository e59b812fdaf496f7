/*
 * Prints tracing-code labels or a summary report for a list of YfTracingCode records, choosing the
 * path by IsSend. In send mode, records are grouped by item, patient and tracing code. Each group
 * prints one label template, with a copy count worked out from the item's conversion ratio, which
 * is read from a cached map and filled from item info when absent. Otherwise, records are grouped
 * by item and patient, their distinct tracing codes are joined, and one table-based report is
 * printed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.View;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 消毒液请领和追溯码绑定界面
    /// </summary>
    public partial class YfSendDrugBindTracingModal : ModalViewModel
    {
        /// <summary>
        /// Each print is awaited in turn, so labels go out one group after another; a failure in
        /// one group is logged and alerted, and the loop moves on to the next group.
        /// </summary>
        private async void Work(List<YfTracingCode> datas)
        {
            var ypTracingMap = HisLocalCacheUtil.YpTracingMap(5);

            if (IsSend)
            {
                var results = datas
                    .GroupBy(p => new { p.ItemCode, p.ItemName, p.PatientName, p.TracingCode })
                    .Select(i => new
                    {
                        TracingCode = i.Key.TracingCode,
                        ItemCode = i.Key.ItemCode,
                        PatientName = i.Key.PatientName,
                        ItemName = i.Key.ItemName,
                        Count = i.Count()
                    })
                    .ToList();
                foreach (var item in results)
                {
                    //打印
                    try
                    {
                        var code = item.ItemCode;
                        var ypTraceCode = item.TracingCode;
                        var count = item.Count;

                        // A missing code is filled from the item info so that later groups with
                        // the same code reuse it in this call; if no info is found, the group
                        // prints nothing, since TryGetValue below fails.
                        if (!ypTracingMap.ContainsKey(code))
                        {
                            var ypInfo = HisLocalCacheUtil.FindYpInfoByCode(code);
                            if (ypInfo != null)
                            {
                                ypTracingMap[code] = ypInfo.ConvertRelate;
                            }
                        }
                        if (ypTracingMap.TryGetValue(code, out var relate))
                        {
                            int div = int.Parse(relate.ToString());
                            // Ceiling division: 7 units with a ratio of 3 give (7+3-1)/3 = 3
                            // copies. A non-numeric or zero ratio throws here and lands in the
                            // catch.
                            int copies = (count + div - 1) / div;
                            var fRptParams = new Dictionary<string, object>()
                            {
                                {"tracingCode",ypTraceCode },
                                {"patientName",item.PatientName },
                                {"itemName",item.ItemName},
                            };
                            await ReportHelper.PrintAsync("yp_tracinginput.fr3", fRptParams, false, null, null, null, copies);
                        }
                    }
                    catch (Exception ex)
                    {
                        HisUtils.RecordErrorInfo("消毒液追溯码打印出错！", ex);
                        WdMessageBox.Alert(ex.Message);
                    }
                }
            }
            else
            {
                var dt = new DataTable();
                dt.Columns.Add("追溯码");
                dt.Columns.Add("药品名称");
                dt.Columns.Add("患者姓名");
                var results = datas
                    .GroupBy(p => new { p.ItemCode, p.ItemName, p.PatientName })
                    .Select(i => new
                    {
                        ItemCode = i.Key.ItemCode,
                        ItemName = i.Key.ItemName,
                        PatientName = i.Key.PatientName,
                        TracingCode = string.Join(",", i.Select(p => p.TracingCode).Distinct())
                    })
                    .ToList();
                foreach (var item in results)
                {
                    var dr = dt.NewRow();
                    dr["追溯码"] = item.TracingCode;
                    dr["药品名称"] = item.ItemName;
                    dr["患者姓名"] = item.PatientName;
                    dt.Rows.Add(dr);
                }

                var fRptData = new Dictionary<string, object>()
                {
                    {"表头", dt},
                };

                // No copy count is passed here, unlike the send branch, so the helper's default
                // applies.
                await ReportHelper.PrintAsync("yp_tracingsend.fr3", fRptData);
            }
        }

    }
}
