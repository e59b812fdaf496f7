/*
 * Builds the parameters for a printed temperature chart over a date range and hands them to the
 * report. InitData fetches the patient's temperature sheet records and surgery schedule, then
 * walks the range one day at a time. For each day it appends quoted, comma-separated entries to a
 * set of strings: one entry per test time slot for the vital signs, and one entry per day for the
 * date, hospital-day and surgery rows. The leading commas are stripped at the end, and every
 * string is passed to the report through SetReportParam before FillData runs. IsCaldaBex is a
 * one-shot flag that this method reads and then clears.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using static RenneZa.His.Common.His;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class SanCeSheetFgmVM : ModalViewModel
    {
        /// <summary>
        /// In CaldaBex mode, showBegin must have a value, because showBegin.Value is read without a
        /// check. Days before showBegin are still walked, so the chart keeps its columns, but their
        /// data cells are left blank.
        /// </summary>
        private async Task InitData(DateTime begin, DateTime end, DateTime? showBegin)
        {
            if (!this.IsCaldaBex && IsReloadReport) {
                Report.LoadTemplate();
                IsReloadReport = false;
            }
            // The round trip through a date-only string drops the time of day, so later day counts
            // and the fetch window work on whole days.
            begin = DateTime.Parse(begin.ToString("yyyy-MM-dd"));
            end = DateTime.Parse(end.ToString("yyyy-MM-dd"));

            var inDate = DateTime.Parse(this.PatientInDate.ToShortDateString());
            var customData = new Dictionary<string, object>();
            customData["ReportType"] = this.IsCaldaBex ? "caldabex" : "baoshou";
            if (this.IsCaldaBex) {
                // The offset in days from the start of the range to the first visible day. For
                // example, a showBegin three days after begin gives 3.
                customData["CaldaBexDays"] = (showBegin.Value - begin.Date).Days;
            }
            // The mode is copied before the flag is cleared, and the loops below use the copy, so
            // a later call defaults to the normal report.
            var isCaldaBex = this.IsCaldaBex;
            IsReloadReport = this.IsCaldaBex;
            this.IsCaldaBex = false;

            // The window covers the whole of both end days, from 00:00:00 on begin to 23:59:59 on
            // end.
            var testSheets = await PatientTemperatureSheetApi.List(
                his.HospitalCode,
                this.PatientId,
                DateTime.Parse(begin.ToString("yyyy-MM-dd") + " 00:00:00"),
                DateTime.Parse(end.ToString("yyyy-MM-dd") + " 23:59:59")
            );

            // The age fields are converted through their text form, so each one must print as a
            // whole number or int.Parse throws.
            int age = int.Parse(this.Patient.AgeDay.ToString());
            int ageMonth = int.Parse(this.Patient.AgeMonth.ToString());
            int age2 = int.Parse(this.Patient.Age.ToString());
            customData["HospitalName"] = his.HospitalName;
            customData["DeptName"] = this.Patient.DeptName;
            // The first non-zero unit wins, checked as years, then months, then days. Age 0 with
            // AgeMonth 3 gives "3月".
            customData["AgeText"] = age2 > 0 ? $"{age2}岁" : ageMonth > 0 ? $"{ageMonth}月" : $"{age}天";
            customData["PatientName"] = this.Patient.Name;
            customData["RuYuanDateString"] = this.Patient.RuYuanDate.ToString("yyyy-MM-dd HH:mm:ss");
            customData["BedNo"] = this.Patient.BedNo;
            customData["PatientCode"] = this.Patient.PatientCode;
            customData["ZyCode"] = this.Patient.ZyCode;
            customData["Sex"] = this.Patient.SexName;
            customData["PatientInDate"] = this.PatientInDate;
            List<DictTemperatureTestTime> timeList = TestTimeList.ToList();
            var shiDuanData = "";
            // Builds the test time list as a quoted, comma-separated string: times A and B give
            // ",'A','B'" before the leading comma is removed.
            timeList.ForEach(m => {
                shiDuanData += ",'" + m.Time + "'";
            });
            if (!string.IsNullOrEmpty(shiDuanData)) {
                shiDuanData = shiDuanData.Substring(1, shiDuanData.Length - 1);
            }
            customData["ShiDuanData"] = shiDuanData;
            var temperatureString = "";
            var jiangWenString = "";
            var maiBoString = "";
            var eventString = "";
            var xinLvString = "";
            var noTestString = "";
            var footerNameString = "";
            var footerFormatString = "";
            var footerDataString = "";
            //日期显示
            var djString = "";
            var wcString = "";
            var jyString = "";
            // The first seven fields are fixed chart rows, and the footer rows are appended after
            // them. The list order decides the column order of FooterNameString,
            // FooterFormatString and FooterDataString.
            List<ReportFiled> reportFields = new List<ReportFiled>() {
                    new ReportFiled("temperature","32.5,33.5,34.5,35.5,36.5,37.5,38.5,39.5,40.5,41.5,42.5,43.5,44.5,45.5,46.5,47.5,48.5", "", "℃"),
                    new ReportFiled("maiBo","120,110,100,90,80,70,60,50,40,30,20", this.BPPrintMode,"次/分"),
                    new ReportFiled("temperature1", "T", "<td style='border-right:4px solid #f00;line-height:16px;' colspan='8'>体<br>温</td>", ""),
                    new ReportFiled("maiBo1", "P", "<td style='border-right:4px solid #00f;line-height:16px;' colspan='8'>脉<br>搏</td>", ""),
                    new ReportFiled("jiangWen", "100,90,80,70,60,50",
                    "<td rowspan='1' style='border-right-color:#f00;line-height:16px;'>降<br>温<br>方<br>式</td>", ""),
                    new ReportFiled("eventString", "1,2,3,4,5",
                    "<td rowspan='1' style='border-right-color:#f00;line-height:16px;'>事<br>件</td>", ""),
                    new ReportFiled("xinLv", "140,120,100,80,60",
                    "<td rowspan='1' style='line-height:16px;'>心<br>率</td>", ""),
            };
            List<ReportFiled> tempFooterFields = new List<ReportFiled>() {
                    new ReportFiled("ri_qi","日期","",""),
                    new ReportFiled("mz","麻醉/手术药物","",""),
                    new ReportFiled("bpNo","bp mmHg","", ""),
                    new ReportFiled("spo2","SpO2 %","",""),
                    new ReportFiled("jx","进量(ml)","",""),
                    new ReportFiled("xtx","输血(ml)","",""),
                    new ReportFiled("xh_1","血红蛋白(g/L)","",""),
                    new ReportFiled("krx","粉红蛋白(g/L)","",""),
                    new ReportFiled("sx","失血(ml)","",""),
                    new ReportFiled("r_jl_1","日尿量(ml)","",""),
                    new ReportFiled("r_jl_2","日尿量(ml)","",""),
                    new ReportFiled("r_jl_3",this.P0Name,"",""),
                    new ReportFiled("r_jl_4",this.P1Name,"",""),
                    new ReportFiled("jhb",this.P2Name,"",""),
                    new ReportFiled("rdb",this.P3Name,"",""),
                    new ReportFiled("pfb",this.P4Name,"",""),
                    new ReportFiled("ynsp",this.P5Name,"",""),
                    new ReportFiled("t_t_c",this.P6Name,"",""),
                    new ReportFiled("r_jx_1",this.P7Name,"",""),
            };
            // Footer fields named in the semicolon-separated Last4Fields move up, in that order,
            // right after the fixed rows, and the rest follow in their declared order. Names that
            // match nothing are skipped, and a name that appears twice moves only once, because
            // the first match is removed from tempFooterFields.
            var last4Fields = this.Last4Fields.Split(';');
            for (int i = 0; i < last4Fields.Length; i++) {
                var field = last4Fields[i];
                var f = tempFooterFields.Find(t => t.Filed == field);
                if (f != null) {
                    reportFields.Add(f);
                    tempFooterFields.Remove(f);
                }
            }
            reportFields.AddRange(tempFooterFields);

            // Maps "yyyy-MM-dd_TestTimeId" to a record. If two records share a key, the one
            // enumerated later overwrites the earlier one.
            var dataMap = new Dictionary<string, PatientTemperatureSheet>();
            DateTime firstDay = begin;
            var len = (int)(end - begin).TotalDays + 1;
            var thisDay = 0;
            var monthHasSet = new HashSet<DateTime>();

            string prePrintLastTiWenPoint = "";
            string prePrintLastMaiBoPoint = "";

            // Records come newest first. So in CaldaBex mode, the first record before showBegin
            // that has a temperature or pulse is the latest such point before the visible range.
            foreach (PatientTemperatureSheet testSheet in testSheets.OrderByDescending(m => m.TestDate).ThenByDescending(m => m.TestTimeId)) {
                string key = $"{testSheet.TestDate?.ToString("yyyy-MM-dd")}_{testSheet.TestTimeId}";
                dataMap[key] = testSheet;
                DateTime day = DateTime.Parse(key.Split('_')[0]);
                monthHasSet.Add(day);

                if (isCaldaBex) {
                    if (day < showBegin?.Date) {
                        if (string.IsNullOrEmpty(prePrintLastTiWenPoint)) {
                            if (testSheet.Bt != null) {
                                prePrintLastTiWenPoint = $"{testSheet.TestDate?.ToString("yyyy-MM-dd")}_{testSheet.TestTimeId}";
                            }
                        }
                        if (string.IsNullOrEmpty(prePrintLastMaiBoPoint)) {
                            if (testSheet.Pulse != null) {
                                prePrintLastMaiBoPoint = $"{testSheet.TestDate?.ToString("yyyy-MM-dd")}_{testSheet.TestTimeId}";
                            }
                        }
                    }
                }
            }
            DateTime now = DateTime.Now;

            //手术日期获取
            var surgeryData = await PatientTemperatureSheetApi.ListSurgery(his.HospitalCode, this.PatientId, end.AddDays(-13), end);

            var surgeryDays = new List<int>();
            if (surgeryData?.Count > 0) {
                surgeryData.ForEach(m => {
                    DateTime startDate = DateTime.Parse(((Newtonsoft.Json.Linq.JObject)m)["SchedulingDate"].ToString());
                    int day = (startDate - firstDay).Days;
                    if (day >= 0 && day < 14) {
                        surgeryDays.Add(day);
                    }
                });
            }
            var month = firstDay.Month;
            // len counts days inclusively: a range where end is 6 days after begin gives 7
            // iterations.
            while (thisDay < len) {
                var everyDay = firstDay.AddDays(thisDay).ToString("yyyy-MM-dd");//每天对应的结束时间字符串
                var curDay = firstDay.AddDays(thisDay);
                //是否显示数据
                var showData = isCaldaBex ? (showBegin?.Date <= curDay.Date) : true;
                // curDay is a midnight value, so today is still drawn and the loop stops at the
                // first future day.
                if (curDay > now) {
                    break;
                }
                // Each day adds one entry per time slot to every vital-sign string. A missing
                // temperature falls back to 0, and the "#.#" format renders 0 as an empty string,
                // so the cell is blank.
                timeList.ForEach(testTime => {
                    temperatureString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + testTime.Id)?.Bt ?? 0:#.#}'";
                    jiangWenString += $",'{(dataMap.GetValueOrDefault(everyDay + "_" + testTime.Id)?.CoolingWay == "1" ? "■" : "")}'";
                    maiBoString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + testTime.Id)?.Pulse}'";
                    eventString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + testTime.Id)?.EventContent}'";
                    xinLvString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + testTime.Id)?.Hr}'";
                    // noTestString gets three entries per slot: the no-test marker, then whether
                    // the temperature point is hidden, then whether the pulse point is hidden.
                    // This gives it three times as many entries as the other slot strings.
                    noTestString += $",'{(dataMap.GetValueOrDefault(everyDay + "_" + testTime.Id)?.NoTest == true ? "■" : "")}'";
                    //是否显示体温和脉搏斜点
                    noTestString += $",'{((dataMap.GetValueOrDefault(everyDay + "_" + testTime.Id)?.Bt == null || !showData) ? "■" : "")}'";
                    noTestString += $",'{((dataMap.GetValueOrDefault(everyDay + "_" + testTime.Id)?.Pulse == null || !showData) ? "■" : "")}'";
                });

                //底部信息
                reportFields.ForEach(item => {
                    // On the first day every field adds a FooterFormatString entry, and ri_qi
                    // gives an empty one. After that only ri_qi adds an entry, holding the days
                    // since admission, with the admission day as 0. So the string has one entry
                    // per field plus one per later day.
                    if (thisDay == 0 || item.Filed == "ri_qi") {
                        if (item.Filed == "ri_qi") {
                            footerFormatString += $",'{(thisDay == 0 ? new List<string>() { "" } : showData ? new List<string>() { (curDay - inDate).Days.ToString() } : new List<string>() { "" }).FirstOrDefault()}'";
                        } else {
                            // This branch runs only when thisDay is 0. FirstOrDefault of the empty
                            // list is null, which interpolates as an empty quoted entry.
                            footerFormatString += $",'{(thisDay==0 && item.Filed != "ri_qi"?new List<string>():showData?new List<string>() { (curDay-inDate).Days.ToString() }: new List<string>() { "" }).FirstOrDefault()}'";
                        }
                    }
                    if (showData) {
                        //逻辑判断
                        switch (item.Filed) {
                            case "mz":
                                footerDataString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + 1)?.Anesthesia}'";
                                break;
                            case "ynsp":
                                footerDataString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + 1)?.Stomach}'";
                                break;
                            case "r_jl_1":
                                footerDataString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + 1)?.R_cc}'";
                                break;
                            case "jhb":
                                footerDataString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + 1)?.UriSpecGravity}'";
                                break;
                            case "krx":
                                footerDataString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + 1)?.OptHemoglobin}'";
                                break;
                            case "dy":
                                footerDataString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + 1)?.Electric}'";
                                break;
                            case "pfb":
                                footerDataString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + 1)?.Skin}'";
                                break;
                            case "xh_1":
                                footerDataString += $",'{dataMap.GetValueOrDefault(everyDay + "_" + 1)?.Hemoglobin}'";
                                break;
                            default:
                                footerDataString += ",''";
                                break;
                        }
                    } else {
                        footerDataString += ",''";
                    }
                });

                //日期执行
                if (thisDay == 0 || month != curDay.Month) {
                    djString += (showData ? "," + curDay.ToString("yyyy-MM-dd") : ",");
                    month = curDay.Month;
                } else {
                    djString += (showData ? $",{curDay.Day}号" : ",");
                }
                //住院天数
                wcString += (showData ? $",{(curDay - inDate).Days + 1}" : ",");

                //手术日标记
                var surgeryDay = "";
                // Adds one marker for each surgery that falls on this day's offset. Two surgeries
                // on the same day give "■,■", which adds two entries to jyString.
                surgeryDays.ForEach(yy => {
                    if ((curDay - firstDay).Days == yy) {
                        surgeryDay += ",■";
                    }
                });
                if (showData && !string.IsNullOrEmpty(surgeryDay)) {
                    surgeryDay = surgeryDay.Substring(1, surgeryDay.Length - 1);
                    jyString += "," + surgeryDay;
                } else {
                    jyString += ",";
                }

                thisDay++;
            }
            // Each string starts with a comma added by the loops above, and this removes it before
            // the strings are handed to the report.
            temperatureString = temperatureString.Substring(1, temperatureString.Length - 1);
            jiangWenString = jiangWenString.Substring(1, jiangWenString.Length - 1);
            maiBoString = maiBoString.Substring(1, maiBoString.Length - 1);
            eventString = eventString.Substring(1, eventString.Length - 1);
            xinLvString = xinLvString.Substring(1, xinLvString.Length - 1);
            noTestString = noTestString.Substring(1, noTestString.Length - 1);
            reportFields.ForEach(item => {
                footerNameString += $",'{item.Name}'";
            });
            footerNameString = footerNameString.Substring(1, footerNameString.Length - 1);
            footerFormatString = footerFormatString.Substring(1, footerFormatString.Length - 1);
            footerDataString = footerDataString.Substring(1, footerDataString.Length - 1);

            djString = djString.Substring(1, djString.Length - 1);
            wcString = wcString.Substring(1, wcString.Length - 1);
            jyString = jyString.Substring(1, jyString.Length - 1);

            customData["TemperatureString"] = temperatureString;
            customData["MaiBoString"] = maiBoString;
            customData["EventString"] = eventString;
            customData["XinLvString"] = xinLvString;
            customData["JiangWenString"] = jiangWenString;
            customData["NoTestString"] = noTestString;
            customData["FooterDataString"] = footerDataString;
            customData["FooterFormatString"] = footerFormatString;
            customData["FooterNameString"] = footerNameString;
            customData["RiQiString"] = djString;
            customData["XueDaiString"] = wcString;
            customData["JiaoYangString"] = jyString;
            // PageIndex is zero-based, so it is shown plus one.
            customData["PageIndex"] = $"第{this.PageIndex + 1}页";
            foreach (var data in customData) {
                this.Report.SetReportParam(data.Key, data.Value);
            }
            // All chart content travels as report parameters, so the data table passed here has no
            // rows.
            this.Report.FillData(new DataTable());
        }
    }
}
