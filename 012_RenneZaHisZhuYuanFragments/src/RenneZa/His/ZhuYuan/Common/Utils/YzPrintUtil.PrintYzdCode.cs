/*
 * Prints an inpatient order sheet through a report, either from the top of the sheet or continuing
 * after lines already printed. LoadPrintDefaultData fills the shared state that PrintYzdCode
 * reads, so it runs first: the patient, the order list YiZhuDatas, the selection YiZhuIndex and
 * YiZhuRowData, and babyNumber. PrintYzdCode filters the orders by department, baby and nature,
 * and counts the printed lines ahead of the first unprinted order. It turns that count into page
 * and line parameters, adds them to pa and calls ReportHelper.PrintAsync. Several cases end early
 * with an alert instead of printing.
 */
using System.Threading.Tasks;
using RenneZa.His.Common.Helper;
using System.Collections.Generic;
using RenneZa.His.Models.View;
using System;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Common.Util;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using System.Linq;
using RenneZa.His.Models;
using Renneza.Service.Client.Data;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    /// <summary>
    /// 医嘱打印
    /// </summary>
    partial class YzPrintUtil
    {
        /// <summary>
        /// 医嘱单
        /// </summary>
        /// <param name="virtue">医嘱性质</param>
        /// <param name="patientCode">患者号</param>
        /// <param name="babyNum">婴儿</param>
        /// <param name="isXdNr">是否子医嘱</param>
        /// <param name="isFromSelectRow">是否来自选中诊医嘱行打印</param>
        /// <param name="pa">其他参数</param>
        /// <param name="linePerPage">每页行数</param>
        /// <param name="reportHelper">报表</param>
        /// <param name="reportId">报表编号</param>
        /// <param name="dtimeIndex">时间索引</param>
        public async void PrintYzdCode(string virtue,string patientCode, string babyNum, bool isXdNr, bool isFromSelectRow, Dictionary<string, object> pa, int linePerPage, ReportHelper reportHelper, string reportId, string dtimeIndex)
        {
            // mxIndex is where the line-count scan starts, row accumulates printed lines, and yzNo
            // stays -1 unless a print head is found.
            int mxIndex = 0;
            int row = 0;
            //含有需重整行的所有医嘱
            string checkVirtue = "";
            string yzThing = "";
            long yzNo = -1;

            // Virtue "0" or "66" accepts only codes 101 and 201; later the order's Virtue text is
            // tested as a substring of this comma-separated list.
            if ("0".Equals(virtue) || "66".Equals(virtue))
            {
                checkVirtue = "101,201";
            }
            else
            {
                checkVirtue = "101,102,201,202,301,302,401,402,501";
            }
            //记住默认上一行打印头
            for (int i = 0; i < YiZhuDatas.Count; i++)
            {
                // Finds the first order sent by the current department (or a consultation it
                // applied for) for the given baby with an accepted nature; if none matches,
                // mxIndex stays 0.
                var yz = YiZhuDatas[i];
                if ((yz.SendDeptId == RenneZa.His.Common.His.his.DepartmentIdInt || (yz.IsHz != 0 && RenneZa.His.Common.His.his.DepartmentId.Equals(yz.HzApplyDept))) && babyNum.Equals(yz.BabyNum + "") && checkVirtue.Contains($"{yz.Virtue}"))
                {
                    mxIndex = i;
                    break;
                }
            }
            for (int i = mxIndex; i < YiZhuDatas.Count; i++)
            {
                var yzRow = YiZhuDatas[i];
                if ((yzRow.SendDeptId == RenneZa.His.Common.His.his.DepartmentIdInt || (yzRow.IsHz != 0 && RenneZa.His.Common.His.his.DepartmentId.Equals(yzRow.HzApplyDept))) && babyNum.Equals(yzRow.BabyNum + "") && checkVirtue.Contains($"{yzRow.Virtue}"))
                {
                    // yzThing keeps the content of the last matching row visited, which the
                    // confirm prompt shows unless a selected row replaces it.
                    yzThing = yzRow.YzThing;
                    //遇到一条已发送的医嘱 就停止往上查找打印头
                    if (yzRow.Status == -1 || yzRow.Status == 0 || yzRow.Status == 7 || yzRow.Status == 8 || yzRow.FyzNo != 0){
                        continue;
                    }
                    else
                    {
                        // In sub-order or "66" mode, counting stops at the selected index, so row
                        // holds the printed lines above the selection.
                        if ((isXdNr|| "66".Equals(virtue)) && i==YiZhuIndex)
                        {
                            break;
                        }
                        //遇到一条已打印的医嘱 就以上一条为第一行打印
                        if (yzRow.IsPrinted)
                        {
                            // Each printed order takes one line plus its extra lines; with 2 child
                            // orders row grows by 1 + 3 = 4.
                            row++;
                            //统计子医嘱
                            int xdCount = YiZhuDatas.Count(t => t.ParentNo == yzRow.YzNo);
                            if (xdCount > 0)
                            {
                                row += xdCount + 1;
                            }
                            //统计中药材明细
                            if (PrintZhongYaoDetail && yzRow.ItemType == 3)
                            {
                                //默认取前3个药
                                var fareCount = yzRow.YzFareDatas.Count;
                                // Herbal details print three per line, rounded up: 7 items give 2
                                // + 1 = 3 lines.
                                row += fareCount / 3 + (fareCount % 3 > 0 ? 1 : 0);
                            }
                            //统计组医嘱明细
                            if (PrintGroupDetail && yzRow.ItemType == 5)
                            {
                                // A group order adds one line per fee item, less one when the
                                // group name line is not printed.
                                row += yzRow.YzFareDatas.Count;
                                if (!PrintGroupName)
                                {
                                    row--;
                                }
                            }
                        }
                        else
                        {
                            //补打关系一行，如果选中行在打印头上面，那么需要提示去下面补打关系一行
                            if (isFromSelectRow && i < YiZhuIndex)
                            {
                                // The first unprinted row is the print head; if the selected row
                                // lies above it, printing has to restart from that head, so the
                                // method alerts and ends.
                                WdWinUtils.Alert($"请往下找到打印头‘{yzRow.YzThing}’重新开始补打", "补打");
                                return;
                            }
                            if ("66".Equals(virtue))
                            {
                                // In "66" mode, reaching an unprinted row before the selected
                                // index ends the method with an alert.
                                WdWinUtils.Alert($"请往上找到打印头‘{yzRow.YzThing}’重新开始补打", "补打");
                                return;
                            }
                            // Otherwise the first unprinted row becomes the print head, and its
                            // number is later passed as YZ_NO.
                            yzNo = yzRow.YzNo;
                            break;
                        }
                    }
                }
            }
            if (virtue.Equals("66") && !isXdNr)
            {
                mxIndex = YiZhuIndex + 1;
            }
            //补打关系
            if (YiZhuIndex == mxIndex && isFromSelectRow && !"66".Equals(virtue))
            {
                //不重整 从选中行往上补打 
                pa.Add(ReportExtPars.LAST_PRINT, 0);//不允许打印28行以后医嘱
                // When the selected row is the first matching order, or nothing is printed yet in
                // sequential mode, the whole sheet prints from its first page with LAST_PRINT 0.
                pa.Add(ReportExtPars.MAX_LINE_COUNT_PER_PAGE, linePerPage);
                await ReportHelper.PrintAsync(reportHelper, reportId, pa, true, t =>
                 {
                     if (t == null)
                     {
                         // A null report result is only logged, with no alert to the user;
                         // babyNumber is the field set by LoadPrintDefaultData, not the babyNum
                         // argument.
                         HisLogger.Error($"{babyNumber}婴儿 住院号{patientCode}{virtue}医嘱单打印-系统报表打印时报错 示例pid-9007 就诊记录没有就诊卡号和姓名 请与大夫确认信息后再做打印");
                         return;
                     }
                 });
            }   
            //顺序
            else if (!isFromSelectRow && row == 0 && !"66".Equals(virtue))
            {
                //重整
                pa.Add(ReportExtPars.LAST_PRINT, 0);//不允许打印28行以后医嘱
                pa.Add(ReportExtPars.MAX_LINE_COUNT_PER_PAGE, linePerPage);
                await ReportHelper.PrintAsync(reportHelper, reportId, pa, true, t =>
                 {
                     if (t == null)
                     {
                         HisLogger.Error($"{babyNumber}婴儿 住院号{patientCode}{virtue}医嘱单打印-系统报表打印时报错 示例pid-9007 就诊记录没有就诊卡号和姓名 请与大夫确认信息后再做打印");
                         return;
                     }
                 });
            }
            else
            {
                if (isFromSelectRow)
                {
                    // Printing from a selected row names that row in the prompt rather than the
                    // last scanned row.
                    yzThing = YiZhuRowData.YzThing;
                }

                if ("66".Equals(virtue))
                {
                    // A true result from AlertConfirm ends the method without printing.
                    if (WdWinUtils.AlertConfirm($"指定‘{yzThing}’开始打印?", "补打"))
                    {
                        return;
                    }
                    pa.Add(ReportExtPars.FROM_INDEX, row);
                    pa.Add(ReportExtPars.DTIMEINDEX, dtimeIndex);
                    pa.Add(ReportExtPars.IS_XDNR, isXdNr);
                    // FROM_LINE is the 1-based line on the page where printing resumes: with 28
                    // lines per page and 30 printed, it is 3.
                    pa.Add(ReportExtPars.FROM_LINE, (row % linePerPage) + 1);
                }
                else
                {
                    // With no matching row yzThing stays empty, leaving nothing to continue from.
                    if (string.IsNullOrEmpty(yzThing))
                    {
                        WdWinUtils.Alert("指定打印行不能为空!", "补打");
                        return;
                    }
                    if (WdWinUtils.AlertConfirm($"指定‘{yzThing}’开始打印?", "补打"))
                    {
                        return;
                    }
                    pa.Add(ReportExtPars.FROM_INDEX, -1);
                    pa.Add(ReportExtPars.IS_XDNR, isXdNr);
                }
                //根据已打印行数判断当前打印这一页的最大可打印行数 否则都按28行处理 排除某些页面的区域固定28行的要求
                int pageCount = 1;
                // pageCount is the page on which printing continues: with 28 lines per page, row
                // 10 gives 1, row 28 gives 2, row 30 gives 30 / 28 + 1 = 2, and row 56 gives 3.
                if (row > linePerPage)
                {
                    pageCount = row / linePerPage;
                    pageCount++;
                }else if (row == linePerPage)
                {
                    pageCount++;
                }
                int curLine = row % linePerPage;
                pa.Add(ReportExtPars.MAX_LINE_COUNT_PER_PAGE, linePerPage);
                // MAX_PRINT_PAGE is the number of full pages before the current one, and
                // CUR_PRINT_LINE the 1-based line on it; for row 30 they are 1 and 3, with
                // CUR_PRINT_LINE_INDEX 2.
                pa.Add(ReportExtPars.MAX_PRINT_PAGE, pageCount - 1);
                pa.Add(ReportExtPars.CUR_PRINT_LINE, curLine + 1);
                pa.Add(ReportExtPars.CUR_PRINT_LINE_INDEX, curLine);
                if (isFromSelectRow)
                {
                    // A selected row overrides the print head found by the scan; if there is
                    // neither, YZ_NO stays -1.
                    yzNo = YiZhuRowData.YzNo;
                }
                pa.Add(ReportExtPars.YZ_NO, yzNo);
                pa.Add(ReportExtPars.LAST_PRINT, 1);//允许打印28行以后医嘱
                await ReportHelper.PrintAsync(reportHelper, reportId, pa, true, t =>
                 {
                     if (t == null)
                     {
                         HisLogger.Error($"{babyNumber}婴儿 住院号{patientCode}{virtue}医嘱单打印-系统报表打印时报错 示例pid-9007 就诊记录没有就诊卡号和姓名 请与大夫确认信息后再做打印");
                         return;
                     }
                 });    
            }
        }

        #region 加载打印初始数据

        /// <summary>
        /// 加载打印初始数据
        /// </summary>
        /// <param name="babyNum"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public async Task LoadPrintDefaultData(string babyNum, string registerId)
        {
            // babyNumber is read by the error log in PrintYzdCode's report callbacks.
            babyNumber = babyNum;
            #region 获取基本信息

            var now = DateTime.Now;
            // The patient query covers today, from the start of the day to its end.
            var sDate = DateTimeUtil.DayStartDateTime(now);
            var eDate = DateTimeUtil.DayEndDateTime(now);

            PatientModel _model = new PatientModel();
            _model.ZhuYuanCode = registerId;

            Paged<ZhuYuanRegisterInfo> reuslt = await ZhuYuanUtils.LoadPatientDatas(100, 2, sDate, eDate,
                   "66",
                   0,
                   "",
                   1, 0, _model);

            // Only the first result is used; the query is narrowed by the ZhuYuanCode set on
            // _model.
            PatientInfo = reuslt.DataList[0];

            #endregion

            #region 加载医嘱

            List<PatientYiZhuRec> info = await ZhuYuanUtils.LoadPatientYiZhuRecs(null, registerId, 1, true);
            //住院医嘱列表
            YiZhuDatas = info;
            // The selection defaults to the first order; with a null or empty list, YiZhuIndex and
            // YiZhuRowData keep their previous values.
            if (info?.Count > 0)
            {
                var rowData = info[0];
                YiZhuIndex = info.IndexOf(rowData);
                YiZhuRowData = rowData;
            }

            #endregion
        }

        #endregion
    }
}
