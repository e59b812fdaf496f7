/*
 * These methods print inpatient orders and their related sheets, such as applications, herbal
 * prescriptions, dispensing pages, drug-release sheets and whole-page prints. Most of them build a
 * print instance through PrintFactory from a PrintType and a new PrintJB, and pass their arguments
 * as a positional object list. PrintPeiYao is the main path. It checks whether every row already
 * has a handover record and writes the print state into the shared param dictionary. It then
 * builds a PrintOrder from the first row, awaits SetCallback, and hands off to PrintOrderBarCode.
 * PrintOrderBarCode chooses between a barcode print and a normal print and records the SerialNo in
 * the class's data list. Many of these methods are async void or do not await Print, so callers
 * cannot wait for printing to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Models.View;
using RenneZa.His.Models.Db;
using RenneZa.Common;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using System.Windows.Controls;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.His.Models;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    partial class YzPrintUtil
    {
        //未更新状态的话，需要更新数据库数据
        /// <summary>
        /// 未更新状态的话，需要更新数据库数据
        /// </summary>
        /// <param name="yzRowData"></param>
        /// <param name="registerId"></param>
        /// <param name="babyNnm"></param>
        public async void PrintYzShenQing(PatientYiZhuRec yzRowData, string registerId, string babyNnm)
        {
            // Every exception from the lookup or the update is caught and ignored, and the print
            // call at the end is then skipped.
            try
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param["BabyNum"] = babyNnm;
                //参数：查询条件
                param["BeginDate"] = DateTime.Now.Date;
                param["EndDate"] = DateTime.Now.Date.AddDays(1);
                param["Mode"] = 2;
                param["order"] = "14";

                ZyYzShenQingRec itemRec = YzShenQingServer.GetExcuteInfo(param, registerId);
                 bool shenhe = false;
                // This matches a returned row whose YzNo equals the printed row's FyzNo; Find
                // gives null when no row matches.
                PatientYiZhuRec hasitemRec = (PatientYiZhuRec)itemRec.RecOrderList.Find(a => ((ZyYzRec)a).YzNo == ((ZyYzRec)yzRowData).FyzNo);

                // The update runs when the execution status is "3x0" or a matching row exists; a
                // true result clears the executed-order cache so the nursing execution view
                // reloads.
                if (itemRec.ExcuteStatus == "3x0" || hasitemRec != null)
                {
                    shenhe = await YzShenQingServer.UpdateData(itemRec.Code, false);
                    if (shenhe == true)
                    {
                        //刷新已经执行护理执行栏
                        (new CheSouCacheManager("yzShenQing.ExcutedYzChange")).ClearCache();
                    }
                }
                // The two-argument overload prints whether or not an update happened.
                PrintYzShenQing(yzRowData, registerId);
            }
            catch (Exception ex)
            {

            }


        }
        /// <summary>
        /// This prints through a JianChaLog instance with the row and the registration id as a
        /// two-element list; the bool result is not read.
        /// </summary>
        public async void PrintYzShenQing(PatientYiZhuRec yzRowData, string registerId)
        {
            PrintFactory printFactory = new PrintFactory();
            IsAsyncPrint aPrint = printFactory.CreatePrintInstance(PrintType.JianChaLog, new PrintJB());

            bool safePrint = await aPrint.Print(new List<object>() { yzRowData,registerId });
        }

        /// <summary>
        /// 打印医技申请单
        /// </summary>
        /// <param name="yzRowData"></param>
        /// <param name="registerId"></param>
        public void PrintYiBaoYjData(PatientYiZhuRec yzRowData, string registerId)
        {
            // This uses the same print type and arguments as the overload above, but Print is not
            // awaited, so the method returns before printing completes.
            PrintFactory printFactory = new PrintFactory();
            IsAsyncPrint aPrint = printFactory.CreatePrintInstance(PrintType.JianChaLog, new PrintJB());

            aPrint.Print(new List<object>() { yzRowData, registerId });
        }

        /// <summary>
        /// 打印草药处方
        /// </summary>
        /// <param name="yzRowDatas"></param>
        /// <param name="inpatNum"></param>
        public void PrintTcmRecipe(List<PatientYiZhuRec> yzRowDatas, string inpatNum, bool hasCp, List<PatientYiZhuRec> yzCps,bool isNewDesign)
        {
            // The five values are read by position, so their order must match what the JianChaCfzd
            // instance expects.
            PrintFactory printFactory = new PrintFactory();
            IsAsyncPrint aPrint = printFactory.CreatePrintInstance(PrintType.JianChaCfzd, new PrintJB());

            aPrint.Print(new List<object>() { yzRowDatas, inpatNum, hasCp, yzCps, isNewDesign });
        }

        /// <summary>
        /// 配药打印
        /// </summary>
        /// <param name="param"></param>
        /// <param name="registerId"></param>
        /// <param name="isKeShi"></param>
        /// <param name="patients"></param>
        /// <param name="yzRowData"></param>
        /// <returns></returns>
        public async Task<AutoPrintResult> PrintPeiYao(Dictionary<string, object> param, string registerId, bool isKeShi, List<string> patients, List<PatientYiZhuRec> yzRowData)
        {
            // A null or empty row list returns before any param key is read; every path of this
            // method returns null.
            if (yzRowData == null || yzRowData.Count <= 0) return null;
            // Concatenating with "" turns a null value into "". A missing kind, KuCun or
            // ReportType key, or a value that is not an integer, throws here.
            string key = param["kind"] + "";
            bool isYiJi = key.IndexOf("84|这次开立的", StringComparison.Ordinal) >= 0;
            bool isYizhu = int.Parse(param["KuCun"] + "") == 0;
            bool isBingLi = int.Parse(param["ReportType"] + "") == YzReportType.PP_DS;
            // With ColorPrint set to 1, only the whole-page print runs, and it is skipped for YiJi
            // kinds and for the PP_DS report type, where nothing is printed.
            if (BtnPropertys.ColorPrint == 1)
            {
                if (!isYiJi && !isBingLi)
                {
                    PrintYzYmx(yzRowData,param,registerId);
                }
                return null;
            }
            //配药页打印
            var patientName = isKeShi ? patients[0].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[0] : null;
            var patientsNum = isKeShi ? patients[0].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[1] : null;

            var yzCodes = yzRowData.Select(a => ((ZyYzRec)a).YzNo).ToList();
            // The result is the handover record for these order numbers; null means none exists.
            RenneZa.His.Models.Db.Pharmacy.ZhongxinJiaojie todayJJs = await YzUtil.GetAlreadyPrint(yzCodes);
            var ids = new List<string>();
            if (todayJJs != null)
                ids = todayJJs.Data.Select(a => a.YzId).ToList();
            // allPrint starts true only when a handover exists, and any row whose YzNo is not
            // among the handover YzIds clears it. For example, rows 101 and 102 with ids [101]
            // give false.
            bool allPrint = todayJJs != null;
            yzRowData.ForEach(a =>
            {
                if (!ids.Contains(((ZyYzRec)a).YzNo))
                {
                    allPrint = false;
                }
            });
            //下医嘱药品那里是默认的，或者 11 or 打印配药页的
            int catagory = int.Parse(param["catagory"] + "");
            // For drug (YP) rows, report type 60, or prescriptions, the first row's PrintFlag
            // decides the printed state when handover data exists and overrides the row-id check.
            if ((yzRowData.First() as PatientYiZhuRec).Zzfl == "YP" || int.Parse(param["ReportType"] + "") == 60
                || YzPrintTransferUtil.IsChufang(param))
            {
                //如果下医嘱药品那里点出药直接打印，yz_jiaojies会有数据，这个时候就从这获取已打印状态
                allPrint = todayJJs != null && ((ZyYzRec)yzRowData.First()).PrintFlag == "1" ? true : false;
            }
            // printPei is reset on each call and set to "已打印" only in the already-printed branch.
            param["printPei"] = "";
            string printCode = "";
            if (allPrint)
            {
                // The handover's code, category and type go into param for the printout; the date
                // falls back to now when JieDay is null.
                printCode = todayJJs.Code;
                DateTime date = todayJJs.JieDay ?? DateTime.Now;
                param["ChuFangType"] = todayJJs.JieCategory;
                param["JieType"] = todayJJs.JieType + "";
                param["printPei"] = "已打印";

                // WaiYe gets every audit employee joined by newlines, and ApplyDept comes from the
                // first entry; both are skipped when the list is null or empty.
                if (todayJJs.RecAuditDept != null)
                {
                    if (todayJJs.RecAuditDept.Count > 0)
                    {
                        param["WaiYe"] = string.Join("\n", todayJJs.RecAuditDept.Select(a => a.AuditEmp).ToList());
                        param["ApplyDept"] = todayJJs.RecAuditDept[0].ApplyDept;
                    }
                }

                // The JiaJi flag is true only for the string "true". The first row's StDate falls
                // back to now, and param StDate must be present and parseable. A true result
                // replaces the first row's IsRestart with TempIsRestart.
                bool isRestart = YzPrintTransferUtil.CheckIsRestart(param.ContainsKey(YzUtil.JiaJi) && param[YzUtil.JiaJi] != null && param[YzUtil.JiaJi].ToString() == "true"
                    , yzRowData[0].StDate ?? DateTime.Now, DateTime.Parse(param["StDate"] + ""), yzRowData[0].IsRestart);
                if (isRestart) yzRowData[0].IsRestart = YzUtil.TempIsRestart;
                (yzRowData[0] as PatientYiZhuRec).IsAddInputCode = param.ContainsKey("IsAddInputCode") && param["IsAddInputCode"] != null ? param["IsAddInputCode"].ToString() == "true" : false;
                // Only the first row seeds the print entity; the handover's code, id and category
                // tie this print to the existing record.
                BasePrintEnity printOrder = new PrintOrder((ZyYzRec)yzRowData[0])
                {
                    isKeShi = isKeShi,
                    Oame = patientName,
                    Amis = patientsNum,
                    Date = date,
                    Code = todayJJs.Code,
                    DataId = todayJJs.JieId + "",
                    Zslx = todayJJs.JieCategory,
                };
                if (YzPrintTransferUtil.IsChufang(param))
                {
                    // The handover order is matched by the first row's YzNo; the prescription info
                    // is fetched by the first row's ApplyId.
                    RecOrderInfo rec = todayJJs.RecOrders.Find(a => a.YzCode == yzRowData[0].YzNo);
                    RenneZa.His.Models.View.Ybml.YmlChuFangMzInfo ymlChuFangMzInfo = null;
                    // Any failure here, including a YzId that is not a number, leaves the
                    // prescription info null and printing continues.
                    try
                    {
                        ymlChuFangMzInfo = new ZyBrcfmxzGetX().CallApi(new string[] { "processor", "Ypyfhq",
                "YfId", yzRowData[0].ApplyId, "Isypaq", "0" });
                        if (rec != null)
                            ymlChuFangMzInfo.YzId = long.Parse(rec.YzId);
                    }
                    catch (Exception ex)
                    {
                        ymlChuFangMzInfo = null;
                    }
                    (printOrder as PrintOrder).YmlChuFangMzInfo = ymlChuFangMzInfo;
                }
                // The callback receives the handover id and is awaited before the print starts.
                await this.SetCallback(todayJJs.JieId, printOrder, printCode, param, yzRowData, isRestart);

                PrintOrderBarCode(new List<object>() { printOrder, param, yzRowData});
            }
            else
            {
                // With no complete handover and the PP_DS report type, the code is today's date as
                // two-digit year, month and day. isBlank and this code go into param before the
                // dispensing refresh is called.
                if (isBingLi)
                {
                    printCode = DateTime.Now.ToString("yyMMdd");
                    param["isBlank"] = "true";
                    param["code"] = printCode;
                    new RefreshDispensingApi().CallApi(new object[] { param, registerId, false, null, null });
                }

                // The restart check repeats the one in the printed branch, with the same parsing
                // requirements.
                bool isRestart = YzPrintTransferUtil.CheckIsRestart(param.ContainsKey(YzUtil.JiaJi) && param[YzUtil.JiaJi] != null && param[YzUtil.JiaJi].ToString() == "true"
                    , yzRowData[0].StDate ?? DateTime.Now, DateTime.Parse(param["StDate"] + ""), yzRowData[0].IsRestart);
                if (isRestart) yzRowData[0].IsRestart = YzUtil.TempIsRestart;

                //如果产生交接就打印。
                BasePrintEnity printOrder = new PrintOrder((ZyYzRec)yzRowData[0])
                {
                    isKeShi = isKeShi,
                    Oame = patientName,
                    Amis = patientsNum
                };
               
                // Id 0 is passed because no complete handover exists; printCode stays empty unless
                // the PP_DS branch set it.
                await this.SetCallback(0, printOrder, printCode, param, yzRowData, isRestart);

                PrintOrderBarCode(new List<object>() { printOrder, param, yzRowData});
            }
            return null;
        }

        /// <summary>
        /// objs must hold the print entity, the param dictionary and the row list, in that order.
        /// </summary>
        public async void PrintOrderBarCode(List<object> objs)
        {
            BasePrintEnity printOrder = objs[0] as BasePrintEnity;
            Dictionary<string, object> param = objs[1] as Dictionary<string, object>;
            List<PatientYiZhuRec> yzRowData = objs[2] as List<PatientYiZhuRec>;

            if (printOrder is PrintOrder && param.ContainsKey("ReportType"))
            {
                //记录无条码就不打印报告单3，精神麻醉一次性和普通麻醉打印药品和麻醉单。
                if (param["ReportType"] != null && (int.Parse(param["ReportType"].ToString()) == YzReportType.WP_JSMZFY_YCX ||
                    int.Parse(param["ReportType"].ToString()) == YzReportType.WP_MAZUI ||
                    int.Parse(param["ReportType"].ToString()) == 60))
                {
                    data.Clear();
                    MedicationRecord response = await new GetMedicationRecordInfo().CallApiAsync(
                        new object[] { "processor", "Yfflbqquery", "YisheerId", yzRowData[0].ApplyId });

                    // For YP rows the fetched record is discarded, so only the IsChufang check can
                    // allow the print.
                    if (yzRowData[0] is PatientYiZhuRec && (yzRowData[0] as PatientYiZhuRec).Zzfl == "YP")
                        response = null;
                    // A barcode print happens when a record exists, or when IsChufang holds for
                    // KuCun (null counts as "0"), Class1 and Zzfl. Otherwise data stays empty.
                    if (response != null || yzRowData[0] != null &&
                        YzPrintTransferUtil.IsChufang(int.Parse(yzRowData[0].KuCun ?? "0"), ((ZyYzRec)yzRowData[0]).Class1, response != null ? response.Zzfl : (yzRowData[0] as PatientYiZhuRec).Zzfl))
                    {
                        (printOrder as PrintOrder).MedicationRecord = response;
                        await (printOrder as PrintOrder).PrintOrderBarCode();
                        data.Add((printOrder as PrintOrder).SerialNo);
                    }
                    return;
                }

            }
            // In every other case data is cleared, the entity prints all rows, and its SerialNo is
            // stored, which assumes the entity is a PrintOrder.
            data.Clear();
            await printOrder.Print(yzRowData);
            data.Add((printOrder as PrintOrder).SerialNo);
        }

        /// <summary>
        /// 如果是立即执行，委员会虚拟工号，质控虚拟工号
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private string GetVirtue(string p)
        {
            // The virtual name is returned when the login's Virtue equals the WeiYuanHui or
            // ZhiKong name; otherwise the employee's own name is returned.
            if (LoginInfo.Virtue == YzCpWhereCondition.WeiYuanHui.ToString() || LoginInfo.Virtue == YzCpWhereCondition.ZhiKong.ToString())
            {
                return LoginInfo.VirtueName;
            }

            return LoginInfo.Emp.Name;
        }

        /// <summary>
        /// 委员会虚拟工号，质控虚拟工号整页打印
        /// </summary>
        /// <param name="yzRowData"></param>
        /// <param name="param"></param>
        /// <param name="registerId"></param>
        public void PrintYzYmx(List<PatientYiZhuRec> yzRowData,Dictionary<string, object> param,string registerId)
        {
           LogUitil.WriteLog("开始查询执行和打印航");
            string serials = "";
            // When the first row's PrintFlag is "0", a JSON item with its YzNo, Tabnum and
            // PrintFlag "1" is sent to mark it printed before the page is built.
            if (yzRowData.First().PrintFlag.Equals("0"))
            {
                serials = new UpdatePrintFlag().CallApi(new string[] { "processor", "Ypklyqduowdyyz", "ydai", "0"
                ,"items", "[{\"yzNo\":\""+ yzRowData.First().YzNo + "\",\"yzRowData\":\""+ yzRowData.First().Tabnum +"\",\"PrintFlag\":\"" + "1" +"\"}]"});
            }

            // Execution info is fetched by the first row's ApplyId and ExcMode, and its row count
            // is logged before the page prints by department.
            ZyYzShenQingRec itemRec = (ZyYzShenQingRec)new GetExcuteInfo(param, registerId).CallApi(new object[] { yzRowData.First().ApplyId ,"model",yzRowData.First().ExcMode, "ydai", "0" });
            YzLogUtil.WriteYiZhuPrintLog("开始查询执行和打印航：" + yzRowData.First().YzNo + ",收索结果" + itemRec.RecOrderList.Count);

            PrintYiZhuYmxByDept(yzRowData, param, itemRec);
        }

        /// <summary>
        /// 委员会虚拟工号，质控虚拟工号整页打印
        /// </summary>
        /// <param name="yzRowData"></param>
        public void PrintYzTwf(List<PatientYiZhuRec> yzRowData)
        {
            // This prints through a YiZhuTwf instance with a single-element list and does not wait
            // for printing to finish.
            PrintFactory printFactory = new PrintFactory();
            IsAsyncPrint aPrint = printFactory.CreatePrintInstance(PrintType.YiZhuTwf, new PrintJB());

            aPrint.Print(new List<object> { yzRowData });
        }

        /// <summary>
        /// 打印配药记录表
        /// </summary>
        /// <param name="param"></param>
        /// <param name="registerId"></param>
        /// <param name="isKeShi"></param>
        /// <param name="patients"></param>
        /// <param name="yzCodes"></param>
        private void PrintApplyMedicine(Dictionary<string, object> param, string registerId, bool isKeShi, List<string> patients, List<string> codes = null, string auditDept = null, string date = null, List<long> yzCodes = null, string usage = null,string auditEmp=null,Action act=null)
        {
            // value is "yz" when a codes list is passed and "code" otherwise.
            param["value"] = codes != null ? "yz" : "code";
            BasePrintEnity printYzPhxx = new PrintYzPhxx(registerId, param, codes, auditDept, date, yzCodes, usage);
            ((PrintYzPhxx)printYzPhxx).IsKeShi = isKeShi;
            ((PrintYzPhxx)printYzPhxx).Patients = patients;
            ((PrintYzPhxx)printYzPhxx).Act = act;
            ((PrintYzPhxx)printYzPhxx).AuditEmp = auditEmp;
            // param and auditDept are passed again to Print, in addition to the constructor.
            printYzPhxx.Print(new List<object>() { param, auditDept });
        }
        
        ///<summary>
        ///定义委托
        ///</summary>
        public delegate void ShowMessageEventHandler(List<long> yzCodes,string usage);
        ///<summary>  
        ///定义事件
        ///</summary>
        public event ShowMessageEventHandler ShowMessageEventTest;

        public async void PrintFyd(List<PatientYiZhuRec> yzRowData,PrintOrder order) {
            try {
                LogUitil.WriteLog("开始进入打印放药单---------》");

                // For FyNum "6" with Class1 "KJY", only the skin-test sheet prints, and only when
                // SubCategory is "1" and an order is given. Otherwise nothing prints.
                if (yzRowData.First().FyNum == "6" && yzRowData.First().Class1 == "KJY") {
                    if ((yzRowData.First() as PatientYiZhuRec).SubCategory == "1" && order != null)
                        order.PrintFydWorker();
                    //只喷陪皮试单
                    return; 
                }
                //打印放药单

                var mode = YzPrintTransferUtil.GetModelZhongYaoFangFy();
                // In the split mode, the shared data list is cleared before titles are set.
                if (mode.Equals("药品拆分先出方剂再出饮片")) YzPrintUtil.data.Clear();

                // The second OrderBy becomes the primary key, and because OrderBy is stable,
                // YzGroup order holds within each part. For example, groups 2 (immediate), 1 and 3
                // (immediate) come out as 2, 3, 1.
                yzRowData = yzRowData.OrderBy(a => a.YzGroup).OrderBy(a => a.IsAtOnce == "是" ? 0 : 1).ToList();  //排序
                foreach (PatientYiZhuRec p in yzRowData)
                {
                    // Each row is stamped with the current time and mePrint "0". The list is
                    // rebuilt, but the row objects are the caller's, so the caller sees these
                    // changes.
                    p.YzZxsj = DateTime.Now;
                    p.mePrint = "0";

                    // The title is set once per row, so the last row's value is set last. In split
                    // mode, YP rows use OrderHM.
                    if (order != null && (mode.Equals("药品拆分先出方剂再出饮片") && (p as PatientYiZhuRec).Yzbt == "YP"))
                    {
                        var btn = p.OrderHM;
                        order.SetTempFydTitle(btn);
                    }
                    else
                    {
                        // Other rows use "0" when JgFylx is null or empty and OrderHM otherwise;
                        // with no order, data is cleared instead of printing.
                        var zxks = p.JgFylx == null || p.JgFylx=="" ? "0" : p.OrderHM;
                        if (order != null)
                            order.SetTempFydTitle(zxks);
                    }
                }
                //进入打印
                if (order != null)
                    order.PrintFydOrder(yzRowData);
                else
                    YzPrintUtil.data.Clear();
            }
            catch (Exception ex) { }
        }

        public async Task UpdateAfterPrint(bool isSuccess, string childNo) {
        }
        //打印检验记录单、条码
        public async void OnPrintLabelData(List<PatientYiZhuRec> yzRowData, string registerId)
        {

            // This prints through a JianChaLog instance with the whole row list and the
            // registration id.
            PrintFactory printFactory = new PrintFactory();
            IsAsyncPrint aPrint = printFactory.CreatePrintInstance(PrintType.JianChaLog, new PrintJB());

            bool safePrint = await aPrint.Print(new List<object>() { yzRowData,  registerId });
        }
    }
}
