/*
 * Runs a medical reconciliation exchange with the insurance service and shows where the insurance
 * side and the hospital side disagree. It first sends the panel's totals (INPT_E2000) and stops on
 * result codes "2" or "9". Next it writes the patient lines to a text file, zips the file in
 * memory and uploads it (INPT_E2416). It then submits the reconciliation with the returned dt_url
 * (INPT_E2001) and downloads the detail (INPT_E2417) as a zip path. The tab-separated rows in that
 * zip are compared with hospital records from GzOrgYbApi.ListDuiZhang. Every step reuses the same
 * inputDict, data, resultStr and error variables, and any exception ends up as a message.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common;
using System.Linq;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;

using System.Dynamic;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Util;
using System.IO;
using System.IO.Compression;


namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 对账上传
        /// <summary>
        /// 医疗上传对账明细
        /// </summary>
        public async Task DuiZhangMedicalUploadReconciliationDetail()
        {
            // 没有点击按钮对账
            if (!this.DuiZhangPanelVM.CanDoDuiZhang)
            {
                // When the panel does not allow reconciliation, a message is shown and the method
                // returns before any service call is made.
                this.DuiZhangViewModel.ShowErrorMsg(StringTable.StringLookup.Lookup(403886), IconType.Error);
                return;
            }

            try
            {
                this.InitYbDuiZhang();
                Dictionary<string, object> inputDict = new Dictionary<string, object>();
                // The dates go through ?. so an unset date becomes a null value instead of
                // throwing. The same totals are sent again in the INPT_E2001 request.
                Dictionary<string, object> data = new Dictionary<string, object>
                {
                    { "insutype", DuiZhangPanelVM.INSUTYPE },
                    { "clr_type", DuiZhangPanelVM.CLR_TYPE },
                    { "setl_optins", DuiZhangPanelVM.SETL_OPTINS },
                    { "stmt_begndate", this.DuiZhangPanelVM.STMT_BEGNDATE?.ToString(DateTimeFormat) },
                    { "stmt_enddate",this.DuiZhangPanelVM.STMT_ENDDATE?.ToString(DateTimeFormat) },
                    { "medfee_sumamt", this.DuiZhangPanelVM.MEDFEE_SUMAMT },
                    { "fund_pay_sumamt", this.DuiZhangPanelVM.FUND_PAY_SUMAMT },
                    { "acct_pay", this.DuiZhangPanelVM.ACCT_PAY },
                    { "fixmedins_setl_cnt", this.DuiZhangPanelVM.FIXMEDINS_SETL_CNT }
                };
                // Every request in this method uses this shape: the payload dictionary sits under
                // the INFO key of a fresh outer dictionary.
                inputDict[INFO] = data;
                YBException error = null;
                string resultStr = null;
                string code = INPT_E2000;
                //1.上传到医保
                error = GzOrgYbPlug.CallService(GzWelriRenYbPlug.baseLineService.Context, code, OUTPUT, inputDict, ref resultStr);
                if (error != null)
                {
                    throw error;
                }
                JObject jresult = JsonConvert.DeserializeObject<JObject>(resultStr);
                JObject j_output = jresult.Value<JObject>(OUTPUT_JSON);
                // stmt_rslt decides the rest of the flow: "2" and "9" stop here, and "0" and "1"
                // choose the comparison branch further down.
                this.DuiZhangPanelVM.STMT_RSLT = j_output.Value<string>("stmt_rslt");
                this.DuiZhangPanelVM.STMT_RSLT_DSCR = j_output.Value<string>("STMT_RSLT_DSCR");
                if ("2".Equals(DuiZhangPanelVM.STMT_RSLT))
                {
                    this.DuiZhangViewModel.ShowErrorMsg("医保未发现对应医疗对账结果!", IconType.Error);
                    return;
                }
                if ("9".Equals(DuiZhangPanelVM.STMT_RSLT))
                {
                    this.DuiZhangViewModel.ShowErrorMsg("医保当前没有对账结果需要确认!", IconType.Error);
                    return;
                }
                // The log folder sits under the application base directory and is created on first
                // use.
                string filename = AppDomain.CurrentDomain.BaseDirectory + "Log\\";
                if (!Directory.Exists(filename))
                {
                    Directory.CreateDirectory(filename);
                }


                DateTime begin = DateTimeUtil.GetDateTime(this.DuiZhangPanelVM.STMT_BEGNDATE);

                // The begin date only names the file, so the name has the form
                // mzdzmxsc_yyyy-MM-dd.txt.
                string time = begin.ToString("yyyy-MM-dd");
                string fileName = "mzdzmxsc_" + time + ".txt";
                // Each patient becomes one text line through FormatRecord3.
                List<string> patient = this.DuiZhangViewModel.Patients?.Select<object, string>(AmountCalculator.Instance.FormatRecord3).ToList();
                string fullfilename = filename + "\\" + fileName;
                // The old file is deleted so that AppendAllLines writes a fresh file instead of
                // adding to one from an earlier run with the same begin date.
                if (File.Exists(fullfilename))
                {
                    File.Delete(fullfilename);
                }

                File.AppendAllLines(fullfilename, patient, Encoding.UTF8);

                // leaveOpen is true so the MemoryStream survives the archive's disposal. The
                // archive is only complete once the using block disposes it, which is why ToArray
                // comes after the block.
                var ms = new MemoryStream();
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    // The entry is named by file name only, without the directory.
                    using (var stream = zip.CreateEntry(Path.GetFileName(fullfilename)).Open())
                    using (var file = new FileStream(fullfilename, FileMode.Open))
                        file.CopyTo(stream);
                }
                byte[] bytesZip = ms.ToArray();
                inputDict = new Dictionary<string, object>();
                data = new Dictionary<string, object>
                {
                    { "datafileBase64Msg", bytesZip },
                    { "datafileType", fileName },
                    { "orgCode", RenneZa.His.Common.His.his.PointOrgCode }
                };
                inputDict[INFO] = data;
                // The INPT_E2416 upload returns dt_url at the top level of the response, not under
                // OUTPUT_JSON. That value feeds the next request.
                code = INPT_E2416;

                error = GzOrgYbPlug.CallService(GzWelriRenYbPlug.baseLineService.Context, code, OUTPUT, inputDict, ref resultStr);
                if (error != null)
                {
                    throw error;
                }
                JObject result = JsonConvert.DeserializeObject<JObject>(resultStr);
                // Here the variable stmt_begndate holds the dt_url value, and the same value is
                // also put into fileName.
                string stmt_begndate = result.Value<string>("dt_url");
                fileName = result.Value<string>("dt_url");
                inputDict = new Dictionary<string, object>();
                data = new Dictionary<string, object>
                {
                    { "setl_optins", DuiZhangPanelVM.SETL_OPTINS },
                    { "dt_url", stmt_begndate },
                    { "stmt_begndate", this.DuiZhangPanelVM.STMT_BEGNDATE?.ToString(DateTimeFormat) },
                    { "stmt_enddate", this.DuiZhangPanelVM.STMT_ENDDATE?.ToString(DateTimeFormat) },
                    { "medfee_sumamt", this.DuiZhangPanelVM.MEDFEE_SUMAMT },
                    { "fund_pay_sumamt", this.DuiZhangPanelVM.FUND_PAY_SUMAMT },
                    { "acct_pay", this.DuiZhangPanelVM.ACCT_PAY },
                    { "fixmedins_setl_cnt", this.DuiZhangPanelVM.FIXMEDINS_SETL_CNT }
                };
                inputDict[INFO] = data;

                error = GzOrgYbPlug.CallService(GzWelriRenYbPlug.baseLineService.Context, INPT_E2001, OUTPUT, inputDict, ref resultStr);
                if (error != null)
                {
                    throw error;
                }
                // This response is read under OUTPUT_JSON. Its dt_url and datafileType are passed
                // on to the download call.
                JObject jResult = JsonConvert.DeserializeObject<JObject>(resultStr).Value<JObject>(OUTPUT_JSON);
                stmt_begndate = jResult.Value<string>("dt_url");
                fileName = jResult.Value<string>("datafileType");
                inputDict = new Dictionary<string, object>();
                data = new Dictionary<string, object>
                {
                    { "dt_url", stmt_begndate },
                    { "datafileType", fileName },
                    { "orgCode", RenneZa.His.Common.His.his.PointOrgCode }
                };
                inputDict[INFO] = data;

                // The download call takes two extra arguments. Afterwards resultStr is used as a
                // local zip file path by ZipFile.OpenRead below.
                error = GzOrgYbPlug.CallService(GzWelriRenYbPlug.baseLineService.Context, INPT_E2417, OUTPUT, inputDict, ref resultStr, "", true);
                if (error != null)
                {
                    throw error;
                }
                // The returned path is shown in the message area before the archive is opened.
                this.DuiZhangViewModel.ShowErrorMsg(resultStr,IconType.Error);

                List<string> zipJson = new List<string>();

                using (ZipArchive zipArchive = ZipFile.OpenRead(resultStr))
                {
                    // Only the entry with the looked-up name is read. If that entry is missing,
                    // zipJson stays empty and no rows are compared.
                    var entry = zipArchive.GetEntry(StringTable.StringLookup.Lookup(284966));
                    if (entry != null)
                    {
                        using (var stream = entry.Open())
                        using (var reader = new StreamReader(stream))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                zipJson.Add(line);
                            }
                        }
                    }
                }
                List<dynamic> yb_original = new List<dynamic>();
                List<dynamic> yb_int = new List<dynamic>();
                // The end bound covers the whole end day. For example, an End of 10:30 on day D
                // gives D 00:00 plus one day minus one second, which is 23:59:59 on D.
                Dictionary<string, object> query = new Dictionary<string, object>
                {
                    { StringTable.StringLookup.Lookup(254740), RenneZa.His.Common.His.his.HospitalCode },
                    { StringTable.StringLookup.Lookup(403914), ID },
                    { StringTable.StringLookup.Lookup(403926), "2" },
                    { StringTable.StringLookup.Lookup(403956), this.DuiZhangViewModel.QingSuanType },
                    { StringTable.StringLookup.Lookup(362520), this.DuiZhangViewModel.Begin?.Date },
                    { StringTable.StringLookup.Lookup(362534), this.DuiZhangViewModel.End?.Date.AddDays(1).AddSeconds(-1) },
                    { StringTable.StringLookup.Lookup(403984), this.DuiZhangViewModel.GuiShuType }
                };
                List<dynamic> his_records = await GzOrgYbApi.ListDuiZhang(query);
                // When refunds are excluded, every record whose ConvertToText key appears more
                // than once is removed. A group of three is dropped entirely, while a single
                // record is kept. GroupBy buffers the whole list when the loop starts, so removing
                // items from his_records inside the loop does not disturb the enumeration.
                if (!this.DuiZhangViewModel.IsHaveRefund)
                {
                    foreach (IGrouping<string, object> group in his_records.GroupBy<object, string>(AmountCalculator.Instance.ConvertToText))
                    {
                        if (group.Count() > 1)
                        {
                            foreach (dynamic record in group)
                            {
                                his_records.Remove(record);
                            }
                        }
                    }
                }
                
                // This is a copy, so the removals below do not change the view model's Patients
                // list.
                List<dynamic> his_patients = new List<dynamic>(this.DuiZhangViewModel.Patients);
                //医院端存在问题病人处理
                foreach (string line in zipJson)
                {
                    PatientRow row = new PatientRow();
                    // Each line is split on tabs. A line with fewer than seven fields aborts the
                    // whole run, and any fields after the seventh are ignored.
                    string[] strArr = line.Split('\t');

                    if (strArr.Length < 7)
                    {
                        throw new Exception("医疗对账结果上传出现错误，返回结果如下：" + resultStr);
                    }
                    row.parameters = new System.Dynamic.ExpandoObject();
                    row.parameters["clr_optins"] = strArr[0];
                    row.parameters["clr_way"] = strArr[1];
                    row.parameters["insutype"] = strArr[2];
                    row.parameters["mdtrt_cert_type"] = strArr[3];
                    row.parameters["stmt_rslt"] = strArr[4];
                    row.parameters["upld_optins"] = strArr[5];
                    row.parameters["upld_rslt"] = strArr[6];

                    yb_original.Add(row.parameters);
                    // row.Matches serves as the predicate. Find returns the first matching
                    // hospital record or null.
                    dynamic upd_item = his_records?.Find(row.Matches);
                    // For result "0", rows with no hospital match are collected into yb_int as
                    // insurance-only rows. For result "1", the matching patient is removed from
                    // the copied list; when no patient matches, Remove(null) just returns false.
                    if ("0".Equals(DuiZhangPanelVM.STMT_RSLT))
                    {
                        if (upd_item == null)
                        {
                            yb_int.Add(row.parameters);
                        }
                    }else if ("1".Equals(DuiZhangPanelVM.STMT_RSLT))
                    {
                        if (upd_item != null)
                        {
                            his_patients.Remove(his_patients.Find(row.Matches));
                        }
                    }
                }

                // Result "0" shows no hospital-side rows at all. Any other value keeps the
                // remaining patients that pass IsInsuranceTypeMatch, including values that changed
                // nothing in the loop.
                if ("0".Equals(DuiZhangPanelVM.STMT_RSLT))
                {
                    his_patients.Clear();
                }
                else
                {
                    his_patients = his_patients.FindAll(this.IsInsuranceTypeMatch);
                }
                
                // Both result lists are handed to the view model for display.
                this.DuiZhangViewModel.SetYBResultPatients(yb_int);
                this.DuiZhangViewModel.SetHisResultPatients(his_patients);
                zipJson = null;
                yb_original = null;
                yb_int = null;
            }
            catch (Exception e)
            {
                // Every failure is turned into a message and nothing is rethrown. This includes
                // rethrown service errors, file and zip errors, and short result lines.
                this.DuiZhangViewModel.ShowErrorMsg("医保对账出现错误:" + e.Message, IconType.Error);
            }
        }
        #endregion
    }
}
