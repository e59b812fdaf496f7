/*
 * Prints the long-term order execution sheet for the selected order row and prints report forms by
 * report code. PrintLongExeDanByPatientinformation blocks stopped orders and may narrow printing
 * to one order number. It then fetches execution records for the date range, turns null execution
 * states into empty strings, clears report content and passes the records to LongExeDanPrint.
 * PrintYiZhu fills default report parameters, resolves the report by code and prints or previews
 * it, showing any failure in an alert.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    using His = RenneZa.His.Common.His;
    partial class YzPrintUtil
    {
        /// <summary>
        /// Callers cannot await this async void method, so the print or an alert is the only sign
        /// that it has finished.
        /// </summary>
        internal async void PrintLongExeDanByPatientinformation(List<ZhuYuanRegisterInfo> patiendInfos, Dictionary<string, object> parameter, bool isPreview, DateTime dtmExe, DateTime dtEnd, string registerId)
        {
            // If no order row is selected, the method does nothing.
            PatientYiZhuRec rzhy = YiZhuRowData;
            if (rzhy != null)
            {
                String yzmc = rzhy.YzThing;
                int zxzt = rzhy.Status;
                // Status 7 or 8 stops the method with an alert saying that the order has stopped
                // executing.
                if (7 == zxzt || 8 == zxzt)
                {
                    WdWinUtils.Alert("医嘱【" + yzmc + "】已经停止执行，不能打印.","提示");
                    return;
                }

                // -1 means print all orders. A single order is chosen only when YiZhuIndex is
                // nonzero and the user answers yes (AlertConfirm returns false).
                long oneYzno = -1;
                if (YiZhuIndex != 0 && !(WdWinUtils.AlertConfirm("是否只打印当前医嘱【" + yzmc + "】?","提示"))){
                    oneYzno = rzhy.YzNo;
                }
                
                // The dates are formatted with HisUtils.DateFomatLong. If parameter has no
                // "isGroup" key, the indexer throws KeyNotFoundException.
                List<object> yzFromHis = await ZhuYuanUtils.ListLongYzZhiXingDan(His.his.HospitalCode, registerId, dtmExe.ToString(HisUtils.DateFomatLong), dtEnd.ToString(HisUtils.DateFomatLong), parameter["isGroup"].ToString());
                if (yzFromHis == null || yzFromHis.Count == 0)
                {
                    WdWinUtils.Alert("没有找到打印报表.", "提示");
                    return;
                }
                //执行状态为空时置为空字符串
                foreach (dynamic yzrec in yzFromHis)
                {
                    // The records are dynamic, so this assignment only works if their runtime type
                    // has a settable ZhiXingZhuangTai.
                    if (yzrec.ZhiXingZhuangTai == null)
                    {
                        yzrec.ZhiXingZhuangTai = "";
                    }
                }
                //只打印一条医嘱
                List<object> onePYz = new List<object>();
                // Because of the > 0 test, an order number of 0 also turns off filtering, just
                // like -1.
                if (oneYzno > 0)
                {
                    bool pbOneYz = false;
                    for (int i = 0; i < yzFromHis.Count; i++)
                    {
                        dynamic yzrec = yzFromHis[i];
                        // Only records whose YzNo matches are kept. YzNo
                        // is compared as a string.
                        if (yzrec.YzNo == oneYzno.ToString())
                        {
                            pbOneYz = true;
                        }
                        else
                        {
                            pbOneYz = false;
                        }
                        if (pbOneYz)
                        {
                            onePYz.Add(yzrec);
                        }
                    }
                }
                // If filtering matches nothing, the full list prints instead. For example,
                // selecting YzNo 15 when no record has "15" prints every record.
                if (onePYz.Count == 0)
                {
                    onePYz = yzFromHis;
                }
                // Report content is cleared before the new sheet prints.
                ClearRepoetContent(parameter);
                await LongExeDanPrint(onePYz, parameter, isPreview);
            }
        }

        /// <summary>
        /// 显示临时医嘱单 (表单显示)
        /// </summary>
        /// <param name="pa">报表参数</param>
        /// <param name="reportName">报表名称</param>
        /// <param name="isPreview">是否预览</param>
        internal async Task PrintYiZhu(Dictionary<string, object> pa, string reportName, bool isPreview)
        {
            // An existing ReportName is kept. Otherwise any IsPrintPatientName value other than
            // "0" chooses the name variant.
            if (!pa.ContainsKey("ReportName"))
            {
                if (!SysConstant.IsPrintPatientName.Equals("0"))
                {
                    pa.Add("ReportName", "发药单-姓名");
                }
                else
                {
                    pa.Add("ReportName", "发药单-序号");
                }
            }

            //当前系统是否打印斜线上金额
            pa["isShowFareOfChufang"] = SysConstant.IsShowFareOfChuFang;

            try
            {
                // A missing report throws into the catch below, so the user sees the message. On
                // success, reportName is replaced by the stored Code.
                BaseReport baseReport = await BaseReportApi.FindByCode(His.his.HospitalCode, reportName);
                if (baseReport == null)
                {
                    throw new Exception("没有找到报表【" + reportName + "】，请联系管理员.");
                }
                reportName = baseReport.Code;

                await ReportHelper.PrintAsync(reportName, pa, isPreview);
            }
            catch (Exception ex)
            {
                // Lookup and print errors are shown to the user and not rethrown, so the awaiting
                // caller sees normal completion.
                WdWinUtils.Alert(ex.Message.ToString(), "提示");
            }
        }
    }
}
