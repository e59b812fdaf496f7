/*
 * Builds report parameters for inpatient doctor's orders (医嘱) and passes them to report helpers or
 * the remote print API. Patient, order list and the selected row are loaded by the constructors or
 * by YzPrintInitDatas into shared properties, which the later print paths read. PrintYiZhu fills
 * patient parameters from a database row and makes the helper's paper size match the report's
 * before printing. PrintZhiXingDan groups the day's execution records by order, prints execution
 * and return sheets, and calls UpdateAfterPrint to mark them printed. The detail flags and IsA4
 * decide which report keys and detail markers are produced.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisInterface;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    internal partial class YzPrintUtil
    {
        /// <summary>
        /// Baby sequence of the row given to the three-argument constructor; YiZhuCaldaBex uses it
        /// in place of its babyNum argument when it converts to a number above zero.
        /// </summary>
        private string babyNumber;

        /// <summary>
        /// Host fragment that PrintLingYaoDan pushes the medicine-selection fragment onto, so it
        /// must be set before that path runs.
        /// </summary>
        internal Fragment Fragment { get; set; }
        /// <summary>
        /// Current patient; PrintApplyMedicine reads its department, medical type, ID number and
        /// admission diagnosis, so it must be non-null there.
        /// </summary>
        public ZhuYuanRegisterInfo PatientInfo { get; private set; }
        /// <summary>
        /// Holds the helper that PrintYiZhu obtains from the extension runtime when no helper is
        /// passed in.
        /// </summary>
        public ReportHelper Reporter { get; private set; }
        /// <summary>
        /// Order rows of the patient; YiZhuCaldaBex takes the header fields from element 0, so the
        /// list must not be empty there.
        /// </summary>
        public List<PatientYiZhuRec> YiZhuDatas { get; set; }
        public PatientYiZhuRec YiZhuRowData { get; set; }
        /// <summary>
        /// Position of the selected row in YiZhuDatas, or -1 if it is not in the list (IndexOf).
        /// YiZhuCaldaBex fills in a print time only when this is the last index: with 5 rows, index
        /// 4 gives the current time, while index 2 or -1 gives an empty string.
        /// </summary>
        public int YiZhuIndex { get; set; }
        public List<ZhuYuanRegisterInfo> PatientList { get; set; }
        /// <summary>
        /// Together with PrintGroupDetail and PrintGroupName, sets the nextDetail and virtueDetail
        /// markers that YiZhuCaldaBex writes.
        /// </summary>
        private bool PrintZhongYaoDetail { get; set; } = false;
        /// <summary>
        /// When true, YiZhuCaldaBex leaves records unmarked as herbal detail. PrintYiZhu resets it
        /// to false after printing through a supplied helper.
        /// </summary>
        private bool PrintGroupDetail { get; set; } = false;
        private bool PrintGroupName { get; set; } = false;
        /// <summary>
        /// Starts as true, but the parameterless constructor always replaces it from the system
        /// parameter.
        /// </summary>
        public bool IsA4 { get; set; } = true;

        /// <summary>
        /// Chains to the parameterless constructor so IsA4 is read first. currentRow and yiZhuDatas
        /// must be non-null because both are dereferenced.
        /// </summary>
        public YzPrintUtil(ZhuYuanRegisterInfo patientInfo, List<PatientYiZhuRec> yiZhuDatas, PatientYiZhuRec currentRow) : this()
        {
            PatientInfo = patientInfo;
            YiZhuDatas = yiZhuDatas;
            YiZhuRowData = currentRow;
            YiZhuIndex = yiZhuDatas.IndexOf(currentRow);
            babyNumber = currentRow.BabyNum.ToString();
        }

        //用于自动打印
        public YzPrintUtil()
        {
            // Reads the paper-format system parameter of the execution-sheet module.
            string sysPa = HisModule.HisParam(YiZhuZhiXingDanFgm.MODULE_ID, HisSysParam.SYS_PA_100068);
            // An empty or missing value, or exactly "A4", selects A4. Any other value, such as
            // "A5", selects the non-A4 report keys.
            IsA4 = string.IsNullOrEmpty(sysPa) || "A4".Equals(sysPa);
        }

        /// <summary>
        /// Loads the patient by register ID and then the patient's orders for the given baby
        /// sequence. YiZhuDatas keeps its old value when the patient is not found, because the
        /// method throws first.
        /// </summary>
        public async Task YzPrintInitDatas(string registerId, string babyNum)
        {
            PatientInfo = new PatientApi().GetSingleZhuYuanRegisterInfo(registerId);
            if (PatientInfo != null)
            {
                // Queries orders under the logged-in user's ID. The two trailing flags are passed
                // through to the API unchanged.
                YiZhuDatas = await new DoctorAdviceApi().GetPatientYzDatasAsync(PatientInfo.RegisterId.ToString(), HisConfiguration.UserSession.Value.UserInfo.UserId, babyNum, false, true);
            }
            else
            {
                // A missing patient is reported as a warning exception and leaves PatientInfo
                // null.
                throw new WarnException("未获取到病人信息!");
            }
        }

        /// <summary>
        /// Returns void, so the caller cannot await completion or catch the rethrown exception.
        /// Patient data comes from the first entry of patiendInfos, which must therefore hold at
        /// least one entry.
        /// </summary>
        public async void PrintYiZhu(int printType, List<ZhuYuanRegisterInfo> patiendInfos, ReportHelper printHelper, long deptId = 0, string deptName = "", Dictionary<string, object> pramas = null)
        {
            try
            {

                string yzdyName = HisModule.HisParam(YiZhuZhiXingDanFgm.MODULE_ID, HisSysParam.SYS_PA_100015);
                string sickName = "";
                string sickSex = "";
                string sickAge = "";
                string registerId = "";
                string zyCode = "";
                string babyNnm = "";
                string bedNo = "";

                // The register ID is PATIENT_ID joined directly to REVISIT_NUMBER, so a patient ID
                // "P01" with revisit "3" matches ":registerId" = "P013". Bed number and bed alias
                // come from the place-of-birth columns.
                string sql = @"SELECT arr.PATIENT_ID || arr.REVISIT_NUMBER as RegisterId,arr.PLACE_OF_BIRTH_CODE BedNo
, arr.PERSON_NAME SickName,arr.CODE as ZyCode ,arr.BABY_NUMBER as BabyNum,arr.SEX_CODE as SickSex, arr.AGE as Age,arr.PLACE_OF_BIRTH_NAME as BedAlias
from AD_RY_RECORD arr WHERE arr.PATIENT_ID || arr.REVISIT_NUMBER=:registerId";
                // Seeded with the first patient's register ID for the SQL bind variable.
                Dictionary<string, object> parameter = new Dictionary<string, object>();
                //病人信息
                parameter.Add("registerId", patiendInfos.FirstOrDefault().RegisterId);
                if (pramas != null)
                {
                    // A caller dictionary replaces this one entirely, so it must supply registerId
                    // itself. It also receives every later Add, which throws if it already holds
                    // one of those keys.
                    parameter = pramas;
                }
                // The query runs with whichever dictionary is current, so it also receives any
                // extra caller entries.
                DataTable dtSickInfo = new WebDao().GetResultTable(sql, parameter);
                // Default report ID. A positive deptId switches to the department report and adds
                // the department name and ID.
                var report = "KnySbV4thbouwNZl";
                if (deptId > 0)
                {
                    report = "28pqLjYcYf1yf1djRl";
                    parameter.Add("deptName", deptName);
                    parameter.Add("deptId", deptId);
                }
                if (printHelper != null)
                {
                    // With no matching row, every patient field stays an empty string but is still
                    // added below.
                    if (dtSickInfo.Rows.Count > 0)
                    {
                        sickName = dtSickInfo.Rows[0]["SickName"].ToString();
                        // The stored sex code is mapped to its display text, and the raw age is
                        // formatted by AgeBoard.
                        sickSex = His.Common.SysConstant.ItemSource.AllSex.GetValueFromKey(dtSickInfo.Rows[0]["SickSex"].ToString());
                        sickAge = new His.Common.His().AgeBoard(dtSickInfo.Rows[0]["Age"].ToString());
                        registerId = dtSickInfo.Rows[0]["RegisterId"].ToString();
                        zyCode = dtSickInfo.Rows[0]["ZyCode"].ToString();
                        babyNnm = dtSickInfo.Rows[0]["BabyNum"].ToString();

                        bedNo = dtSickInfo.Rows[0]["BedNo"].ToString();
                    }
                    parameter.Add("sickname", sickName);
                    parameter.Add("sicksex", sickSex);
                    parameter.Add("sickage", sickAge);
                    parameter.Add("zycode", zyCode);
                    parameter.Add("registerid", registerId);
                    // timeSupend is always the NULL_DATETIME constant, so this report is not given
                    // a real stop-time filter.
                    parameter.Add("timeSupend", SysConstant.NULL_DATETIME);
                    parameter.Add("basenum", babyNnm);
                    printHelper.AddParam(parameter);
                    // Reconciles four cases of helper paper (A5 or not) against report page size
                    // (A5 or not). Matching sizes print directly. A mismatch registers the
                    // report's size first, prints, and then returns the helper to its earlier
                    // paper kind, so later prints with the same helper are unaffected.
                    if (printHelper.PageSettings.PaperSize.RawKind == (int)System.Drawing.Printing.PaperKind.A5)
                    {
                        if (GetYiZhuPageSize(report).RawKind == (int)System.Drawing.Printing.PaperKind.A5)
                        {
                            printHelper.PrintReport(report);
                        }
                        else
                        {
                            printHelper.AddPageSize(report, 0);
                            printHelper.PrintReport(report);
                            // Puts the helper back to A5 after printing a non-A5 report through an
                            // A5 helper.
                            printHelper.PageSettings.PaperSize.RawKind = (int)System.Drawing.Printing.PaperKind.A5;
                        }
                    }
                    else
                    {
                        if (GetYiZhuPageSize(report).RawKind == (int)System.Drawing.Printing.PaperKind.A5)
                        {
                            printHelper.AddPageSize(report, 1);
                            // Saves the helper's paper kind so it can be restored once the A5
                            // report has printed.
                            var temp = printHelper.PageSettings.PaperSize.RawKind;
                            printHelper.PageSettings.PaperSize.RawKind = (int)System.Drawing.Printing.PaperKind.A5;
                            printHelper.PrintReport(report);
                            printHelper.PageSettings.PaperSize.RawKind = temp;//每次打印前需还原设置
                        }
                        else
                        {
                            printHelper.PrintReport(report);
                        }
                    }
                    // Only the supplied-helper path clears this flag; the extension-runtime path
                    // leaves it as it was.
                    PrintGroupDetail = false;
                }
                else
                {
                    // Without a helper, one is created from the extension runtime and kept in
                    // Reporter. The cast throws if the returned object is not a ReportHelper.
                    Reporter = (ReportHelper)RenneZa.His.Common.HisModule.HisHelper.GetExtensionRunObject(RenneZa.His.Common.HisEnumType.HisMoudle, "PrintReport", RenneZa.His.Common.HisEnumType.Behavior);
                    Reporter.AddParam(parameter);
                    // Registers the page size as 1 for an A5 report and 0 otherwise, matching the
                    // codes used in the supplied-helper branch.
                    if (GetYiZhuPageSize(report).RawKind == (int)System.Drawing.Printing.PaperKind.A5)
                    {
                        Reporter.AddPageSize(report, 1);
                    }
                    else
                    {
                        Reporter.AddPageSize(report, 0);
                    }
                    Reporter.PrintReport(report);
                }

            }
            catch (Exception ex)
            {
                // Rethrows any failure from the query or printing.
                throw ex;
            }
        }

        /// <summary>
        /// Prints execution and return sheets for the day of the query model's execute time.
        /// Records are fetched for the patient and the user's department, filtered through
        /// GetTableInfos, grouped by order ID and printed, and then the material list is printed.
        /// </summary>
        private async Task PrintZhiXingDan(YiZhuZhiXingDanFgm printSetting, string sickName, string sickSex, string sickAge, string registerId, string zyCode, string babyNnm, string bedNo,
            bool isPreview)
        {
            // The cast throws if ExecuteTime has no value.
            var dtmExe = (DateTime)printSetting.YiZhuZhiXingDanQueryModel.ExecuteTime;
            var paramDan = new Dictionary<string, object>();
            var useInfo = HisConfiguration.UserSession.Value.UserInfo;
            paramDan.Add("hospitalName", printSetting.HospitalName);
            // Name and sex are padded with ideographic spaces (U+3000) to fixed widths. A
            // two-character name gets four padding characters to reach six.
            paramDan.Add("sickname", sickName.Trim().PadRight(6, '　'));
            paramDan.Add("sicksex", sickSex.Trim().PadRight(2, '　'));
            paramDan.Add("sickage", sickAge);
            paramDan.Add("registerid", registerId);
            // Reads the illness-degree name, substituted with "无" when the column is null. A
            // missing row gives an empty disease here but "无" on the material sheet below.
            var dr = new WebDao().GetDataRow(
                "Select max(nvl(arr.DIAG_DEGREE_OF_ILLNESS_NAME,'无')) as DISEASE FROM   AD_RY_RECORD arr  WHERE  arr.PATIENT_ID || arr.REVISIT_NUMBER = :registerId",
                new Dictionary<string, dynamic>
                {{"registerId", registerId}});

            paramDan.Add("disease", dr != null ? dr["DISEASE"].ToString() : "");

            paramDan.Add("zycode", zyCode);
            paramDan.Add("doctorid", useInfo.UserId);
            paramDan.Add("doctorname", useInfo.UserName);
            // Doctor and nurse fields both take the logged-in user.
            paramDan.Add("nurseid", useInfo.UserId);
            paramDan.Add("nursename", useInfo.UserName);
            paramDan.Add("basenum", babyNnm);
            paramDan.Add("bedno", bedNo);

            // Widens the execute time to a full-day window. An execute time of 14:30 queries from
            // 00:00:00 to 23:59:59 of that same day.
            var dtmBegin = new DateTime(dtmExe.Year, dtmExe.Month, dtmExe.Day, 0, 0, 0);
            var dtmEnd = new DateTime(dtmExe.Year, dtmExe.Month, dtmExe.Day, 23, 59, 59);

            var param = new YzChildExeRec
            {
                RegisterId = registerId,
                SeqNo = int.Parse(babyNnm),
                QueryBeginTime = dtmBegin,
                QueryEndTime = dtmEnd,
                ExeDeptId = useInfo.DepartmentId
            };
            // Returns null or an empty table when there is nothing to print, and everything below
            // is then skipped.
            DataTable table = await new WebDao().GetResultTableAsync(new YzChildExeRec(), param);
            if (table != null && table.Rows.Count > 0)
            {
                string drugChecked = printSetting.ChargeFgm._drugChecked;
                string materialChecked = printSetting.ChargeFgm._meterialChecked;
                // An instance of the same-named class from the DoctorsAdvice fragments namespace,
                // not this class. Its clearing and order-record printing are called below.
                RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice.YzPrintUtil yzPrintUtil = new RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice.YzPrintUtil();
                //药品的医嘱隔栏
                foreach (var lstProduct in printSetting.YpZxdDtbTmp)
                {
                    //丢弃数据
                    var lstRemove = new List<dynamic>();
                    // Marks records whose GetTableInfos lookup returns rows; those records are not
                    // printed.
                    foreach (YzChildExeRec arr in (List<IModelProperty>)lstProduct.Value)
                    {
                        var table1 = await RenneZaApiV2.ApiClientV2.Inc().GetTableInfos(arr);
                        if (table1.Rows.Count > 0)
                        {
                            lstRemove.Add(arr);
                        }
                    }
                    // Records are removed only after the first loop ends, because removing from a
                    // List while enumerating it throws InvalidOperationException. The removal
                    // changes the list held in YpZxdDtbTmp itself.
                    foreach (var lst in lstRemove)
                    {
                        ((List<IModelProperty>) lstProduct.Value).Remove(lst);
                    }
                    // A product group left empty after filtering is skipped.
                    if (((List<IModelProperty>) lstProduct.Value).Count == 0)
                    {
                        continue;
                    }
                    Dictionary<string, List<IModelProperty>> dtbTmp = new Dictionary<string, List<IModelProperty>>();

                    //医嘱退药，退材单用
                    Dictionary<string, List<IModelProperty>> dtbTmpYpTy = new Dictionary<string, List<IModelProperty>>();

                    // Splits the remaining records by order ID into execution and return
                    // dictionaries, each keyed by the YzId text.
                    foreach (YzChildExeRec obj in (List<IModelProperty>)lstProduct.Value)
                    {
                        //医嘱执行退药单
                        if (obj.ExeState == RenneZa.His.Common.SysConstant.ChildReturnExe)
                        {
                            // Return-execution records are collected only when
                            // DrugsAdviceSuppendChargeFlag is "0"; otherwise they are dropped and
                            // print nothing.
                            if (RenneZa.His.Common.SysConstant.DrugsAdviceSuppendChargeFlag == "0")
                            {
                                if (!dtbTmpYpTy.ContainsKey(obj.YzId.ToString()))
                                {
                                    dtbTmpYpTy.Add(obj.YzId.ToString(), new List<IModelProperty> { obj });
                                }
                                else
                                {
                                    dtbTmpYpTy[obj.YzId.ToString()].Add(obj);
                                }
                            }
                        }
                        else
                        {
                            if (!dtbTmp.ContainsKey(obj.YzId.ToString()))
                            {
                                dtbTmp.Add(obj.YzId.ToString(), new List<IModelProperty> { obj });
                            }
                            else
                            {
                                dtbTmp[obj.YzId.ToString()].Add(obj);
                            }
                        }
                    }
                    //医嘱执行单--打印
                    if (dtbTmp.Count > 0)
                    {
                        // For each order, prints the transfusion label, clears the other class's
                        // report content, and then prints one execution sheet per record.
                        foreach (var exeObj in dtbTmp)
                        {
                            var exeRtn = exeObj.Value.Cast<dynamic>().ToList();
                            await PrintTransfusionLabel(exeRtn, paramDan, isPreview);
                            yzPrintUtil.ClearRepoetContent(paramDan);
                            await LongExeDanPrint(exeRtn, paramDan, isPreview);
                        }
                    }

                    //医嘱执行单--退药单--打印
                    if (dtbTmpYpTy.Count > 0)
                    {
                        foreach (var exeObj in dtbTmpYpTy)
                        {
                            List<IModelProperty> exeRtn = null;
                            // Each order's return records go to the return-sheet printer with the
                            // same shared paramDan after clearing.
                            yzPrintUtil.ClearRepoetContent(paramDan);
                            exeRtn = (List<IModelProperty>)exeObj.Value;
                            await LongBackExeDanPrint(exeRtn, paramDan);
                        }
                    }
                }
                //材料的医嘱隔栏--是医嘱执行单
                foreach (var lstMaterial in printSetting.PrintCaiLiaoBackList)
                {
                    //续方一张单子直接打印一条医嘱，不打印合并单子
                    if (lstMaterial.Value.Count == 1)
                    {
                        // Only material lists holding exactly one record with a batch number get a
                        // single sheet, as the inline comment describes.
                        var item = (YzChildExeRec)lstMaterial.Value[0];
                        if (!string.IsNullOrEmpty(item.BatchNo))
                        {
                            // Uses a separate dictionary, so paramDan is not altered by the
                            // material sheet.
                            Dictionary<string, dynamic> parameter = new Dictionary<string, dynamic>();
                            parameter.Add("hospitalName", printSetting.HospitalName);
                            // The padded name is followed by a fixed phone label and the
                            // workstation phone constant on the same line.
                            parameter.Add("sickname", sickName.Trim().PadRight(6, '　') + "　　　　　　　患者电话：" + SysConstant.DOCTOR_WORKSTATION_PHONE);
                            parameter.Add("sicksex", sickSex);
                            parameter.Add("sickage", sickAge);
                            parameter.Add("registerid", registerId);
                            parameter.Add("disease", (dr != null ? dr["DISEASE"].ToString() : "无"));
                            parameter.Add("zycode", zyCode);
                            parameter.Add("passno", item.BatchNo);
                            parameter.Add("batchpassno", item.BatchNo);
                            parameter.Add("bedno", bedNo);
                            parameter.Add("debtflag", "");
                            parameter.Add("zonghezhiliao", "");
                            parameter.Add("basenum", babyNnm);
                            // Print time comes from the first row of the day's query, formatted as
                            // "yyyy-MM-dd HH:mm".
                            parameter.Add("printtime", table.Rows.Count > 0 ? Convert.ToDateTime(table.Rows[0]["exetime"]).ToString("yyyy-MM-dd HH:mm") : "");
                            // With exactly one figure the sheet goes to PrintYb with the
                            // checked-material setting. Otherwise the figure at index 1 is added
                            // as the header picture and the order record is printed by batch
                            // number.
                            if (printSetting.PrintFigure.Count == 1)
                            {
                                yzPrintUtil.ClearRepoetContent(parameter);
                                PrintYb(materialChecked, parameter);
                            }
                            else
                            {
                                parameter.Add("rpHeadPic", printSetting.PrintFigure[1] as string);
                                if (isPreview)
                                {
                                    //先删除之前的参数值再重新赋值
                                    yzPrintUtil.ClearRepoetContent(parameter);
                                    await yzPrintUtil.PrintYZRecord(item.BatchNo, registerId);
                                }
                                else
                                {
                                    yzPrintUtil.ClearRepoetContent(parameter);
                                    await yzPrintUtil.PrintYZRecord(item.BatchNo, registerId);
                                }
                            }
                            // Marks the execution group printed as a temporary order after each
                            // single-record material sheet.
                            await UpdateAfterPrint(false, registerId);
                        }
                    }
                }

                //医嘱执行单--退材单--打印
                foreach (var exeObj in printSetting.PrintCaiLiaoBackList)
                {
                    // Every material list, including the single-record ones printed above, is then
                    // sent to the return-sheet printer.
                    yzPrintUtil.ClearRepoetContent(paramDan);
                    var exeRtn = (List<IModelProperty>)exeObj.Value;
                    await LongBackExeDanPrint(exeRtn, paramDan);
                }

            }

        }
        //医嘱执行单--打印
        private async Task LongExeDanPrint(List<dynamic> dtbTmp, Dictionary<string, dynamic> parameter, bool isPreview)
        {
            // Overwrites keys with the indexer, so the shared dictionary carries the last record's
            // values once the loop ends.
            foreach (var childExeRec in dtbTmp)
            {
                var childExe = (YzChildExeRec)childExeRec;                                               //医嘱执行记录
                // Uses the prescription name when present, otherwise the order name.
                string yzBahName = childExe.PrescName.IsPresent() ? childExe.PrescName : childExe.YzName; //医嘱执行记录的处方名和医嘱不符打印

                // An execute time whose text is empty gives an empty print time; otherwise it is
                // formatted to the minute.
                parameter["printtime"] = !string.IsNullOrEmpty(childExe.ExeTime.ToString()) ? dtbTmp.Count > 0 ? Convert.ToDateTime(childExe.ExeTime).ToString("yyyy-MM-dd HH:mm") : "" : "";
                parameter["passno"] = childExe.BatchNo;
                parameter["batchpassno"] = childExe.BatchNo;
                // The extra name line is printed only when the record's OldNameByBTH flag is set.
                parameter["yznameadd"] = childExe.OldNameByBTH ? yzBahName : "";
                parameter["price"] = childExe.ExePrice;
                // amount and totalcount both take the record's ChildLongAmount.
                parameter["amount"] = childExe.ChildLongAmount;
                parameter["totalcost"] = childExe.ExeTotalFee;
                parameter["totalcount"] = childExe.ChildLongAmount;
                parameter["instructions"] = childExe.ExeComment;

                // Preview sends the "PREVIEW" mode and printing sends an empty mode. Both pass "1"
                // as the last argument.
                if (isPreview)
                {
                    RenneZaApiV2.ApiClientV2.Inc().PrintParameter(parameter, "PREVIEW", "1");
                }
                else
                {
                    RenneZaApiV2.ApiClientV2.Inc().PrintParameter(parameter, "", "1");
                }
                // Each printed record triggers an update for its own register ID as a long-term
                // order.
                await UpdateAfterPrint(true, childExe.RegisterId);
            }
        }

        /// <summary>
        /// Fetches a SonReport definition by name and previews or prints it with the given
        /// parameters.
        /// </summary>
        private async Task PrintCF(string reportName, Dictionary<string, dynamic> pa, bool isPreview)
        {
            var reportInfo = await RenneZaApiV2.ApiClientV2.Inc().GetSingleInfo("SonReport", reportName);
            if (isPreview)
            {
                await reportInfo.PreviewReportAsync(pa);
            }
            else
            {
                await reportInfo.PrintReportAsync(pa);
            }
        }

        private void PrintLingYaoDan(Dictionary<string, dynamic> param, string registerId, bool isKeShi, List<ZhuYuanRegisterInfo> patiendInfos)
        {
            // Stays empty when no patients are passed, so PrintApplyMedicine then falls back to
            // the single register ID.
            List<string> patients = new List<string>();
            if (patiendInfos?.Count > 0)
            {
                var codes = patiendInfos.Select(p => p.RegisterId);
                patients = new List<string>(codes);
                // Builds text such as "RegisterId='A',RegisterId='B'". The trailing comma is cut
                // by shortening the builder by one, which is valid because at least one patient
                // was appended.
                StringBuilder str = new StringBuilder();
                foreach (ZhuYuanRegisterInfo patient in patiendInfos)
                {
                    str.Append($"RegisterId='{patient.RegisterId}',");

                }
                str.Length--;
                var patientCodes = str.ToString();
            }

            // When IsSelectedMedicine is "0", a selection fragment is opened first and its close
            // callback supplies the drug filter, department, date, order codes and usage.
            // Otherwise printing starts at once with empty filters.
            if ("0".Equals(SysConstant.IsSelectedMedicine))
            {
                var findLingYaoDanFgm = new FindGetMedicineFragment(patients);
                findLingYaoDanFgm.Model.FragmentClosedAction = (list,date,keshi, yzCodes,usage) =>
                {
                    PrintApplyMedicine(param, registerId, isKeShi, patients, list, date,keshi, yzCodes,usage);
                };
                Fragment.FragmentStackPush(new FragmentHolder(findLingYaoDanFgm));

            }
            else
            {
                PrintApplyMedicine(param, registerId, isKeShi, patients);
            }
        }

        /// <summary>
        /// Fills the medicine-request parameters and opens the request sheet as a dialog. A null
        /// drug filter or order-code list becomes an empty list, so the report always receives a
        /// list.
        /// </summary>
        private void PrintApplyMedicine(Dictionary<string, dynamic> param, string registerId, bool isKeShi, List<string> patiendCodes,
            List<string> ypFilter = null,string auditDept = "", string date = "",List<long> yzCodes=null,string usage="")
        {
            //取 患者相关信息

            ZhuYuanRegisterInfo currentPatientInfo = this.PatientInfo;

            // The request department is the session's department, while departName is the
            // patient's admitting department.
            param["departmentName"] = His.Common.His.his.DepartmentName;
            param["departName"] = currentPatientInfo.EnterDeptName;
            param["brdj"] = currentPatientInfo.MedicalTypeCode;
            param["sfzh"] = currentPatientInfo.YiLiaoIdNo;

            //增加主诊断名称显示
            param["EnterDiagName"] = currentPatientInfo.EnterDiagName;

            param["recordName"] = "";
            //没有药品不显示
            if (ypFilter == null)
                ypFilter = new List<string>();

            param["ypFilter"] = ypFilter;
            param["auditDept"] = auditDept;

            if (yzCodes == null)
                yzCodes = new List<long>();
            param["yzCodes"] = yzCodes;
            param["usage"] = usage;
            // Outside department mode, more than one patient code switches to department mode but
            // still passes those codes. Zero or one code is replaced by the single registerId.
            // Example: three codes give isKeShi true, QeuryType "0" and all three IDs; one code
            // gives QeuryType "A4" and just registerId.
            if (!isKeShi)
            {
                if (patiendCodes.Count > 1)
                {
                    isKeShi = true;
                }
                else
                {
                    patiendCodes = new List<string>() { registerId };
                }
                param["RegisterId"] = patiendCodes;
            }
            else
            {
                // Department mode passes an empty register list, leaving selection to the
                // department ID set below.
                param["RegisterId"] = new List<string>();
            }

            LingYaoDanFgm lingYaoDanFgm = new LingYaoDanFgm();
            lingYaoDanFgm.Model.QueryDate = date;
            lingYaoDanFgm.Model.Params = param;
            if (isKeShi)
            {
                lingYaoDanFgm.Model.QeuryType = "0";
                lingYaoDanFgm.Model.KeShiId = His.Common.His.his.DepartmentId;
                lingYaoDanFgm.Model.KeShi = His.Common.His.his.DepartmentName;
            }
            else
            {
                lingYaoDanFgm.Model.QeuryType = "A4";
            }
            //领药单信息设置为dialog模式
            Emr.Main.Fragments.BingLiSystemSettings.FragmentDialog lingYaoDanDialog = new Emr.Main.Fragments.BingLiSystemSettings.FragmentDialog(lingYaoDanFgm);
            // Closing the fragment closes the hosting dialog.
            lingYaoDanFgm.ClosedEventAction = () =>
            {
                lingYaoDanDialog.Close();
            };
            lingYaoDanDialog.ShowDialog();
        }

        /// <summary>
        /// Maps isLong and IsA4 to one of four report-ID key names. Example: a long-term order with
        /// IsA4 false returns "LONG_REPORT_ID".
        /// </summary>
        private string GetYiZhuReportId(bool isLong, int customPageSize = -1)
        {
            string reportId;
            if (isLong)
            {
                if (IsA4)
                {
                    reportId = "LONG_A4_REPORT_ID";
                }
                else
                {
                    reportId = "LONG_REPORT_ID";
                }
            }
            else if (IsA4)
            {
                reportId = "TEMP_A4_REPORT_ID";
            }
            else
            {
                reportId = "TEMP_REPORT_ID";
            }
            return reportId;
        }

        /// <summary>
        /// 根据名称返回对应编码
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetGyRateCodeByName(Dictionary<string, dynamic> parameter, string name)
        {
            try
            {
                // Converts a drug name only when isShowEnglishOrChinese is "1". A missing key
                // throws KeyNotFoundException, which is caught, so the name comes back unchanged.
                if ("1".Equals(parameter["isShowEnglishOrChinese"]))
                {
                    // Looks the name up in the locally cached VI_GY_DRUG table.
                    List<dynamic> drugs = HisLocalCacheUtil.LoadTableData("VI_GY_DRUG", new Dictionary<string, dynamic>()
                    {
                        {"name", name},
                    }, "");
                    // Returns the first match's GY_RATE_CODE, or the input name when there is no
                    // match or no code.
                    return (string)(drugs?.FirstOrDefault()?.GY_RATE_CODE?.ToString() ?? name);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return name;
        }

        /// <summary>
        /// Sets drugname, drugnameadd, gynumber, qindou and mohugynumber for slots 1 to 5 (25 keys)
        /// to empty strings. The indexer adds keys that are missing and overwrites keys already
        /// present.
        /// </summary>
        private void ClearRepoetContent(Dictionary<string, dynamic> parameter)
        {
            //清空参数
            for (int i = 1; i <= 5; i++)
            {
                parameter[string.Format("drugname{0}", i.ToString())] = "";
                parameter[string.Format("drugnameadd{0}", i.ToString())] = "";
                parameter[string.Format("gynumber{0}", i.ToString())] = "";
                parameter[string.Format("qindou{0}", i.ToString())] = "";
                parameter[string.Format("mohugynumber{0}", i.ToString())] = "";
            }
        }
        /// <summary>
        /// 医嘱续打
        /// </summary>
        private async void YiZhuCaldaBex(Dictionary<string, dynamic> pa, int linePerPage, string reportId, string virtue, string babyNum, string dtimeIndex, bool isXdNr, bool isFromSelectRow, string patientCode = "", ReportHelper reportHelper = null)
        {
            // Query "1" asks for the patient's execution records with the page line count
            // attached.
            var param = new YzChildExeRec()
            {
                TaskPerPage = linePerPage,
                RegisterId = patientCode,
                Query = "1",
            };

            List<IModelProperty> list = (List<IModelProperty>)await RenneZaApiV2.ApiClientV2.Inc().QueryListAsync(param, false);

            // ToList makes the Select run at once, assigning babyNum to each record. When the
            // stored babyNumber is above zero, a second pass assigns that instead.
            var list1 = list.Select(it =>
            {
                var childExecute = (YzChildExeRec)it;
                childExecute.BabyNum = babyNum;
                return childExecute;
            }).ToList();
            //加载执行表的时候把婴儿序号设置为选中病人的婴儿序号
            if (this.babyNumber.ToInt() > 0)
            {
                list1 = list.Select(it =>
                {
                    var childExecute = (YzChildExeRec)it;
                    childExecute.BabyNum = this.babyNumber;
                    return childExecute;
                }).ToList();
            }

            // The caller's babyNum, not the stored one, goes into the SeqNo header.
            var inputStr = babyNum;
            if (!isXdNr)
            {
                var queryDrugGroup = new YzChildExeRec
                {
                    RegisterId = patientCode,
                    Query = "2",//收费单元
                };
                // Query "2" returns charge units. Out-of-hospital units are skipped.
                var drugGroups = (List<IModelProperty>)await RenneZaApiV2.ApiClientV2.Inc().QueryListAsync(queryDrugGroup, false);
                foreach (var it in drugGroups)
                {
                    var ite = (YzChildExeRec)it;
                    if (ite.IsOutHosp == "1")
                    {
                        continue;
                    }
                    // Each herbal unit is expanded: its detail rows from query "3" are appended to
                    // list and the unit record itself is removed.
                    if (ite.DrugAttr == RenneZa.His.Common.SysConstant._CAIZHI_ZHONGYAO || ite.DrugAttr == RenneZa.His.Common.SysConstant._CAIZHI_ZHONGCAOYAO)
                    {
                        var queryZhongYaoDetail = new YzChildExeRec { RegisterId = patientCode, GroupId = ite.GroupId, Query = "3" };
                        var zhongYaoDetails = (List<IModelProperty>)await RenneZaApiV2.ApiClientV2.Inc().QueryListAsync(queryZhongYaoDetail, false);
                        list.AddRange(zhongYaoDetails);
                        list.Remove(ite);
                    }

                }
                // Sets every record back to the caller's babyNum. Unless group detail is printed,
                // records that are not out-of-hospital herbal records are marked recipe level "1"
                // and given the whole list as their herbal details.
                foreach (var it2 in list)
                {
                    var ite = (YzChildExeRec)it2;
                    ite.BabyNum = babyNum;
                    if (PrintGroupDetail)
                    {
                        continue;
                    }
                    if (ite.IsOutHosp == "1")
                    {
                        continue;
                    }
                    if (ite.DrugAttr == RenneZa.His.Common.SysConstant._CAIZHI_ZHONGYAO || ite.DrugAttr == RenneZa.His.Common.SysConstant._CAIZHI_ZHONGCAOYAO)
                    {
                        //中药：-1（医嘱）     1（医嘱   剂量）    2（医嘱   剂量  单味中药）
                        ite.InRecipeNo = "1";
                        ite.ZYDetails = list;
                    }
                }
            }

            double pageSize = linePerPage;
            double countLong = list.Count;
            // Page count is the ceiling of records over lines per page. With 23 records and 10
            // lines, floor gives 2 and the remainder 3 adds one page, for 3.
            double pageCount = Math.Floor((double)(countLong / pageSize));
            if ((countLong % pageSize) > 0)
            {
                pageCount = pageCount + 1;
            }
            double pageNo = 1;
            // Header values come from the first order row, with nurse fields taken from the
            // session user name.
            var person = new Dictionary<string, dynamic>();
            person.Add("SickName", YiZhuDatas[0].SickName);
            person.Add("SickSex", YiZhuDatas[0].SickSex);
            person.Add("SickAge", YiZhuDatas[0].SickAge);
            person.Add("RegisterId", YiZhuDatas[0].RegisterId);
            person.Add("ZyCode", YiZhuDatas[0].ZyCode);
            person.Add("DoctorId", YiZhuDatas[0].DoctorName);
            person.Add("DoctorName", YiZhuDatas[0].DoctorName);
            person.Add("NurseId", RenneZa.His.Common.His.his.UserName);
            person.Add("NurseName", RenneZa.His.Common.His.his.UserName);
            person.Add("SeqNo", inputStr);
            person.Add("BedNo", YiZhuDatas[0].BedNo);
            person.Add("printtime", YiZhuIndex >= YiZhuDatas.Count - 1 ? DateTime.Now.ToString("yyyy-MM-dd HH:mm") : "");
            person.Add("reportId", reportId);
            person.Add("virtue", virtue);

            person.Add("pageNo", pageNo);
            person.Add("pageCount", pageCount);

            person.Add("yzOrdersSet", dtimeIndex);

            person.Add("BaseNum", babyNum);
            person.Add("PrintType", "0");
            string nextDetail = "", virtueDetail = "";
            // Herbal detail takes priority and sets only nextDetail. Otherwise group detail sets
            // virtueDetail, plus nextDetail when group names are printed. With all flags false,
            // both markers are empty.
            if (PrintZhongYaoDetail)
            {
                nextDetail = "1";
            }
            else if (PrintGroupDetail)
            {
                virtueDetail = "1";
                if (PrintGroupName)
                {
                    nextDetail = "1";
                }
            }
            person.Add("nextDetail", nextDetail);
            person.Add("virtueDetail", virtueDetail);

            // Writes through the indexer, so existing keys in pa are overwritten rather than
            // causing an error.
            foreach (var item in person)
            {
                pa[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// 医嘱续打后改变标识
        /// </summary>
        /// <param name="isLong"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        private async Task UpdateAfterPrint(bool isLong, string patientCode)
        {

            // In remote mode the patient's execution group is updated through the API. Otherwise
            // the local procedure runs with the order ID read from the model.
            if (SugarDao.RemoteDao)
            {
                await RenneZaApiV2.ApiClientV2.Inc().UpdateExeGroup(patientCode);
            }
            else
            {
                var proc = new proc_update_after_yz_print();

                proc.YZID = RenneZaApiV2.ApiClientV2.Inc().GetValueFromModel(null, KeyType.YZID, false);
                new WebDao().ExecuteProc(proc);
            }

        }
    }
}
