/*
 * Builds the patient header (name, sex, age, department, bed, record numbers) from the instance's
 * current patient and selected order, then, depending on printType, either prints an order-sheet
 * report, opens a dialog before printing, or prints medicine slips. It reads and writes shared
 * instance state: PatientInfo, YiZhuRowData, YiZhuIndex and YiZhuDatas, plus the
 * PrintZhongYaoDetail, PrintGroupDetail and PrintGroupName flags. Some print types check the
 * selected order's status before anything else runs, and a child order is swapped for its parent
 * before printing. Because YzPrint is async void, the caller gets control back at the first await
 * and cannot wait for the printing to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using RenneZa.Api.V2.Emr.Api;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// 医嘱工具类
    /// </summary>
    partial class YzPrintUtil
    {
        #region 打印  医嘱  
        /// <summary>
        /// 医嘱打印
        /// </summary>
        /// <param name="printType">打印类型</param>
        /// <param name="deptId">打印科室id</param>
        /// <param name="deptName">打印科室name</param>
        /// <param name="pramas">自定义参数</param>
        public async void YzPrint(int printType, Int64 deptId, string deptName, Dictionary<String, Object> pramas, RenneZa.His.Common.Helper.ReportHelper printHelper = null)
        {
            // SexMapInit has to run before SexMap is indexed with the patient's sex code below.
            var costDomain = new CostDomain();
            costDomain.SexMapInit();
            var PatientInfo = this.PatientInfo;
            //年龄
            string age = "";
            // Uses the largest non-zero unit. For example, AgeYear 0 and AgeMonth 5 give "5月". If
            // all three are zero, age stays empty.
            if (PatientInfo.AgeYear > 0)
            {
                age = PatientInfo.AgeYear + "岁";
            }
            else if (PatientInfo.AgeMonth > 0)
            {
                age = PatientInfo.AgeMonth + "月";
            }
            else if (PatientInfo.AgeDay > 0)
            {
                age = PatientInfo.AgeDay + "天";
            }
            Int64 registerId = PatientInfo.RegisterId;
            string patientName = PatientInfo.Name;
            string sex = costDomain.SexMap[PatientInfo.Sex].ToString();
            string ageDescription = age;
            string bedNo = PatientInfo.BedNo;
            string zyCode = PatientInfo.ZyCode;
            string babyNnm = this.babyNumber;
            var yzRowData = this.YiZhuRowData;
            var patientDataList = this.YiZhuDatas;

            // Only these two types abort, with an alert, on a stopped or voided order.
            // ZHILIAO_CALDABEX also aborts unless Virtue is 1.
            if (printType == YzPrintType.YZDYMH_WSY || printType == YzPrintType.ZHILIAO_CALDABEX)
            {
                if (yzRowData.Status == (int)ZyOrderRecStatus.STOP || yzRowData.Status == (int)ZyOrderRecStatus.INVALID)
                {
                    WdWinUtils.Alert("当前医嘱已停医嘱或者已作废医嘱", "提示");
                    return;
                }
                if (printType == YzPrintType.ZHILIAO_CALDABEX && yzRowData.Virtue != 1)
                {
                    WdWinUtils.Alert("此医嘱不属于药房药嘱，请使用医嘱打印!", "提示");
                    return;
                }
            }
            // A non-zero FyzNo makes the selected row the one whose YzNo equals it. YiZhuIndex and
            // YiZhuRowData are rewritten too, so later reads of the instance also see that row.
            if (yzRowData.FyzNo != 0)
            {
                yzRowData = patientDataList.FirstOrDefault(item => {
                    return (long)item.YzNo == yzRowData.FyzNo;
                });
                this.YiZhuIndex = patientDataList.IndexOf(yzRowData);
                this.YiZhuRowData = yzRowData;
            }
            // Runs whenever babyNnm is not the empty string, which includes null, because
            // "".Equals(null) is false. The first returned baby supplies "name(age)" as the age
            // text and the sex. A sex code that matches neither constant clears sex.
            if (!"".Equals(babyNnm))
            {
                var BabyInfo = await BabyInfoApi.ListBaby(His.his.HospitalCode, registerId);
                if (BabyInfo?.Count > 0)
                {
                    dynamic firstinfo = BabyInfo.FirstOrDefault(item => true);
                    if (firstinfo != null)
                    {
                        ageDescription = firstinfo.BabyName + "(" + firstinfo.AgeDesc + ")";
                        if (SexCode.MALE_1.Equals(firstinfo.Sex?.ToString()))
                            sex = "男";
                        else if (SexCode.FEMALE_2.Equals(firstinfo.Sex?.ToString()))
                            sex = "女";
                        else
                            sex = "";
                    }
                }
            }

            // PQ, CALDABEX and YZDB_099 are always long-term. WSY is long-term only for a Virtue 1
            // order. Every other type, including SS and YZDB_102, stays temporary.
            var isLong = false;
            switch (printType)
            {
                case YzPrintType.YZDYMH_PQ: isLong = true; break;
                case YzPrintType.YZDYMH_WSY: if (yzRowData.Virtue == 1) isLong = true; break;
                case YzPrintType.ZHILIAO_CALDABEX: isLong = true; break;
                case YzPrintType.ZHILIAO_YZDB_099: isLong = true; break;
            }

            // Each flag is true when its configured list contains the long or the temporary
            // print-type value, whichever this print uses. The result is kept on the instance.
            PrintZhongYaoDetail = SysConstant.PrintZhongYaoDetail.Contains(isLong ? SysConstant.LongPrintType : SysConstant.LsPrintType);
            PrintGroupDetail = SysConstant.PrintGroupDetail.Contains(isLong ? SysConstant.LongPrintType : SysConstant.LsPrintType);
            PrintGroupName = SysConstant.PrintGroupName.Contains(isLong ? SysConstant.LongPrintType : SysConstant.LsPrintType);

            // These values go into BmpShowInReportTop: 29 for long-term sheets and 21 for
            // temporary ones.
            int isLogPrintBmp = 29, isLsPrintBmp = 21;
            // When deptId is 0, the logged-in user's department name and id replace the passed
            // department.
            Dictionary<String, Object> printPramas = new Dictionary<String, Object>()
            {
                {"PatientName",patientName },//姓名
                {"PatientSex",sex },//性别
                {"PatientAge",ageDescription },//年龄
                {"DeptName",deptId == 0?His.his.DepartmentName:deptName},//科室
                {"BedNo",bedNo },//床号
                {"PatientNumber",registerId},//住院号
                {"DoctorId",His.his.UserId},//用户ID
                {"BabyNumber",babyNnm },
                {"DEPT_NAME",deptId == 0?His.his.DepartmentName:deptName},
                {"DEPT_DODE",deptId == 0?His.his.DepartmentIdInt:deptId},
                {"ZyCode",zyCode },//住院病历号
                {"YzPrintType",isLong?SysConstant.LongPrintType:SysConstant.LsPrintType  },//医嘱单打印方式
                {"YzdanPrintGroup",isLong?SysConstant.LongPrintGroup:SysConstant.LsPrintGroup  },//医嘱单分组方式
                {"YzdanIsShowDw",SysConstant.YzdanIsShowDw  },//医嘱单显示单位
                {"YzdanIsShowRate",SysConstant.YzdanIsShowRate  },//医嘱单显示频次
                {"ZyYzSameDoctorNoSign",SysConstant.ZyYzSameDoctorNoSign  },//是否同一医生者不签名
                {"HiddenColumnSetting",SysConstant.HiddenColumnSetting  },//隐藏配置的列
                {"IsSameSignShowOnce",SysConstant.IsSameSignShowOnce  },//是否同一医生只显示一次名称
                {"GroupOrderNum",HisModule.HisParam(YiZhuZhiXingDanFgm.MODULE_ID,HisSysParam.SYS_PA_100284,"",false)  },//组号显示效果
                {"SignNameWithGroup",HisModule.HisParam(YiZhuZhiXingDanFgm.MODULE_ID,HisSysParam.SYS_PA_100316,"",false)  },//是否同组签名名称显示效果
                {"CurrentDoctor","1" },//当前签名医生
                {"EnterDiagName", PatientInfo.EnterDiagName }//入院诊断
            };
            // The indexer is used here, so a caller key that matches a default above replaces it.
            if (pramas != null)
            {
                foreach (KeyValuePair<string, object> item in pramas)
                {
                    printPramas[item.Key] = item.Value;
                }
            }
            //医嘱签名
            if (string.IsNullOrEmpty(SysConstant.IsPrintYzQm) || SysConstant.IsPrintYzQm == "0")
            {
                // Unlike the indexer above, Add throws if the caller's pramas already held
                // FrPrintYzQm. Any IsPrintYzQm value other than empty, "0" or "1" leaves the key
                // out.
                printPramas.Add("FrPrintYzQm", "0");
            }
            else if (SysConstant.IsPrintYzQm == "1")
            {
                printPramas.Add("FrPrintYzQm", "1");
            }

            // Rows whose Status is 3, 4 or 7 are left out of the order-number list.
            List<PatientYiZhuRec> list = this.YiZhuDatas.FindAll(delegate (PatientYiZhuRec mode)
            {
                return mode.Status != 3 && mode.Status != 4 && mode.Status != 7;
            });

            String yzdh = "";
            // Joins the remaining order numbers. For example, YzNo 12 and 15 give "12, 15".
            foreach (var item in list)
            {
                if (string.IsNullOrEmpty(yzdh))
                {
                    yzdh = item.YzNo + "";
                }
                else
                {
                    yzdh = yzdh + ", " + item.YzNo;
                }
            }
            printPramas["yzdh"] = yzdh;
            switch (printType)
            {
                // PQ and SS differ only in the BmpShowInReportTop value. Nothing prints if
                // GetYiZhuReportId returns an empty id, and the completion callback is empty.
                case YzPrintType.YZDYMH_PQ:
                    printPramas.Add("BmpShowInReportTop", isLogPrintBmp);
                    printPramas.Add("PrintTimes", 0);
                    string yl = GetYiZhuReportId(isLong, -1);
                    if (!string.IsNullOrEmpty(yl))
                    {
                        await ReportHelper.PrintAsync(printHelper, yl, printPramas, true,
                            (res) =>
                            {
                            }
                            );
                    }
                    break;
                case YzPrintType.YZDYMH_SS:
                    printPramas.Add("PrintTimes", 0);
                    printPramas.Add("BmpShowInReportTop", isLsPrintBmp);
                    string sl = GetYiZhuReportId(isLong, -1);
                    if (!string.IsNullOrEmpty(sl))
                    {
                        await ReportHelper.PrintAsync(printHelper, sl, printPramas, true,
               (res) =>
               {
               }
               );
                    }
                    break;
                case YzPrintType.YZDYMH_WSY:
                    // The current time is passed as the print time, and registerId and printHelper
                    // are forwarded.
                    string wsyReportId = GetYiZhuReportId(isLong, -1);
                    if (!string.IsNullOrEmpty(wsyReportId))
                        YiZhuCaldaBex(printPramas, (isLong ? isLogPrintBmp : isLsPrintBmp), wsyReportId, isLong ? "1" : "0", babyNnm, DateTime.Now.ToString(), true, true, registerId: registerId, printHelper: printHelper);
                    break;
                case YzPrintType.ZHILIAO_LYD:
                    // The medicine slips get only the five identity fields, not the full
                    // printPramas set.
                    var pramas108 = new Dictionary<String, Object>
                    {
                        {"PatientName",patientName },//姓名
                        {"PatientSex",sex },//性别
                        {"PatientAge",ageDescription },//年龄
                        {"PatientNumber",registerId},//住院号
                        {"ZyCode",zyCode },//住院病历号
                    };
                    PrintLingYaoDan(pramas108, registerId, true, null);
                    break;

                case YzPrintType.ZHILIAO_SLD:
                    var pramas125 = new Dictionary<String, Object>
                    {
                        {"PatientName",patientName },//姓名
                        {"PatientSex",sex },//性别
                        {"PatientAge",ageDescription },//年龄
                        {"PatientNumber",registerId},//住院号
                        {"ZyCode",zyCode },//住院病历号
                    };
                    // This call differs from the LYD case in its third argument, false instead of
                    // true, and in passing patiendInfos instead of null.
                    PrintLingYaoDan(pramas125, registerId, false, patiendInfos);
                    break;
                case YzPrintType.YZ_PQ_084:
                    // Nothing is printed here. The fragment is given the patient and pushed onto
                    // the fragment stack.
                    PingQianPrintFgm pingQianPrintFgm = new PingQianPrintFgm();
                    pingQianPrintFgm.Model.ZhuYuanNo = registerId;
                    pingQianPrintFgm.Model.PatientName = patientName;
                    pingQianPrintFgm.Model.Init();
                    Fragment.FragmentStackPush(new FragmentHolder(pingQianPrintFgm, false), -1);
                    break;
                case YzPrintType.ZHILIAO_CALDABEX:
                    var caldaBexDateWind = new YiZhuCaldaBexByStopDateTimeFgm();
                    caldaBexDateWind.Model.FromYiZhuName = yzRowData.YzThing;
                    // Despite its name, yesterday holds the default start shown in the dialog: the
                    // order's InvalidDate if it has one, otherwise now.
                    var yesterday = DateTime.Now;
                    if (yzRowData.InvalidDate != null) yesterday = yzRowData.InvalidDate.Value;
                    caldaBexDateWind.Model.Begin = yesterday;
                    caldaBexDateWind.Model.IsPrintAfter = false;
                    caldaBexDateWind.Model.UsenNewTemplate = false;
                    var caldaBexDateDialogF = new Emr.Main.Fragments.BingLiSystemSettings.FragmentDialog(caldaBexDateWind);
                    // Printing happens only when the dialog returns true. A null result counts as
                    // cancel.
                    if (caldaBexDateDialogF.ShowDialog() ?? false)
                    {
                        DateTime preData = caldaBexDateWind.Model.Begin.Value;
                        string ls = GetYiZhuReportId(isLong, -1);
                        printPramas["ZhiLiaoStartDatetime"] = preData.ToString("yyyy-MM-dd HH:mm:ss");
                        // Both dialog flags are inverted into strings. For example,
                        // UsenNewTemplate true is sent as "0" and false as "1". IsPrintAfter is
                        // converted the same way.
                        printPramas["ZhiLiaoUsenNewTemplate"] = caldaBexDateWind.Model.UsenNewTemplate ? "0" : "1";
                        printPramas["IsPrintAfter"] = caldaBexDateWind.Model.IsPrintAfter ? "0" : "1";
                        printPramas["ZhiLiao_PrintMethod"] = "0";
                        // The chosen start time is passed both in printPramas and as the print
                        // time. The id from GetYiZhuReportId is passed on even if it is empty.
                        YiZhuCaldaBex(printPramas, isLogPrintBmp, ls, "1", babyNnm, preData.ToString("yyyy-MM-dd HH:mm:ss"), true, true, printHelper: printHelper);
                    }
                    break;
                case YzPrintType.YZ_ZHIXINGDAN:
                    YiZhuZhiXingDanFgm yiZhuZhiXingDanFgm = new YiZhuZhiXingDanFgm();
                    yiZhuZhiXingDanFgm.Model.PatientList = this.PatientList;
                    yiZhuZhiXingDanFgm.Model.Init();
                    var yiZhuZhiXingDanFgmDialog = new Emr.Main.Fragments.BingLiSystemSettings.FragmentDialog(yiZhuZhiXingDanFgm);
                    if (yiZhuZhiXingDanFgmDialog.ShowDialog() ?? false)
                    {
                        // Selected patients other than the current one are collected for batch
                        // printing.
                        List<RenneZa.His.Models.View.ZhuYuanRegisterInfo> model = yiZhuZhiXingDanFgm.Model.PatientList.FindAll(
                        item => item.IsSelect && item.RegisterId != registerId
                        );
                        // The batch path needs a type other than GROUP_COMMON_BATCH, at least one
                        // other selected patient, and non-empty PatientNames. It then prints each
                        // of those patients in turn, awaiting each print, and does not print the
                        // current patient. Otherwise only the current patient is printed.
                        if (!ZxdPrintType.GROUP_COMMON_BATCH.Equals(yiZhuZhiXingDanFgm.Model.Type) && model.Count > 0 && !string.IsNullOrEmpty(yiZhuZhiXingDanFgm.Model.PatientNames))
                        {
                            //批量
                            foreach (var item in model)
                            {
                                await PrintZhiXingDan(yiZhuZhiXingDanFgm, item.Name, item.Sex, item.AgeInfo, item.RegisterId, item.ZyCode, babyNnm, item.BedNo, yiZhuZhiXingDanFgm.Model.IsPreview);
                            }
                        }
                        else await PrintZhiXingDan(yiZhuZhiXingDanFgm, patientName, sex, ageDescription, registerId, zyCode, babyNnm, bedNo, yiZhuZhiXingDanFgm.Model.IsPreview);
                    }
                    yiZhuZhiXingDanFgm = null;
                    break;
                case YzPrintType.ZHILIAO_YZDB_099:
                case YzPrintType.ZHILIAO_YZDB_102:
                    // An empty order list stops with an alert before a report id is looked up.
                    if (patientDataList.Count == 0)
                    {
                        WdWinUtils.Alert("请选择病人信息", "提示");
                        return;
                    }
                    string zl = GetYiZhuReportId(isLong, -1);
                    if (!string.IsNullOrEmpty(zl))
                        YiZhuCaldaBex(printPramas, (isLong ? isLogPrintBmp : isLsPrintBmp), zl, isLong ? "1" : "0", babyNnm, DateTime.Now.ToString(), false, false, registerId: registerId);
                    break;
            }
        }
        #endregion
    }
}
