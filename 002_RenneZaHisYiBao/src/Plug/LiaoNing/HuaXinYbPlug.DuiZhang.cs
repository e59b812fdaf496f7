/*
 * Reconciles medical-insurance settlements for a chosen period by checking platform totals, then
 * comparing patient-level records. DuiZhang sends the period totals to a reconciliation service
 * and stops if the result code is "0". Otherwise it loads the HIS settlement records for the date
 * range and writes them as a tab-separated text file. It then sends that file out, requests the
 * centre's reconciliation file, and reads its lines from a zip archive. Each centre line is
 * matched by name against the HIS records, and the unmatched entries on both sides are handed to
 * the view model.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Util;
using System.Windows;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using Renneza.Service.Client;
using log4net;


namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// Declared async void, so no caller can await it; every failure is caught below and shown
        /// as a message instead of being thrown.
        /// </summary>
        public async void DuiZhang()
        {
            try
            {
                // Settlement type, insurance type, settlement identity and both dates must all be
                // chosen before any service is called.
                if (!DuiZhangPanelVM.CanDoDuiZhang)
                {
                    DuiZhangViewModel.ShowErrorMsg("请先选择对账的结算类型，医保类型，结算身份，开始日期，结束日期", IconType.Error);
                    return;
                }

                // Runs before the first request is built and sent.
                InitYbDuiZhang();
                //进行对账
                Dictionary<string, object> param = new Dictionary<string, object>();
                // Period totals go under the "ybReqParam" key; CallService receives the outer
                // dictionary.
                Dictionary<string, object> ybReqParam = new Dictionary<string, object>();
                ybReqParam["insutype"] = DuiZhangPanelVM.INSUTYPE;
                ybReqParam["clr_type"] = DuiZhangPanelVM.CLR_TYPE;
                ybReqParam["setl_optins"] = DuiZhangPanelVM.SETL_OPTINS;
                // A missing date yields a null value rather than an exception, because of the
                // null-conditional ToString.
                ybReqParam["stmt_begndate"] = DuiZhangPanelVM.STMT_BEGNDATE?.ToString(DateFormat);
                ybReqParam["stmt_enddate"] = DuiZhangPanelVM.STMT_ENDDATE?.ToString(DateFormat);
                ybReqParam["medfee_sumamt"] = DuiZhangPanelVM.MEDFEE_SUMAMT;
                ybReqParam["fund_pay_sumamt"] = DuiZhangPanelVM.FUND_PAY_SUMAMT;
                ybReqParam["acct_pay"] = DuiZhangPanelVM.ACCT_PAY;
                ybReqParam["fixmedins_setl_cnt"] = DuiZhangPanelVM.FIXMEDINS_SETL_CNT;  //定点医药机构结算笔数

                // The refund flag is sent as the one-character strings "1" or "0".
                ybReqParam["is_have_refund"] = DuiZhangViewModel.IsHaveRefund ? "1" : "0";//是否有退款 格式: 字符型,超长度: 1
                param["ybReqParam"] = ybReqParam;
                YBException exp = null;
                var output = "";
                // CallService reports failure by returning a YBException and fills output by ref
                // only on success, so the exception is rethrown into the catch block.
                exp = CallService(context, DuiBiSuanBasifunc, InfuncPrefix + "hx_clng_chk", param, ref output);
                if (exp != null)
                {
                    throw exp;
                }

                // The reconciliation result is read from the "outputJson" object of the response.
                JObject jsonObject = JsonConvert.DeserializeObject<JObject>(output);
                JObject resultObj = jsonObject.Value<JObject>("outputJson");
                DuiZhangPanelVM.STMT_RSLT = resultObj.Value<string>("stmt_rslt"); //对账结果
                DuiZhangPanelVM.STMT_RSLT_DSCR = resultObj.Value<string>("stmt_rslt_dscr"); //对账结果描述

                // Result code "0" ends the run with a warning, so the file steps below only run
                // for other result codes.
                if ("0".Equals(DuiZhangPanelVM.STMT_RSLT))
                {
                    DuiZhangViewModel.ShowErrorMsg("医保平台未成功接收该医保结算流水", IconType.Warning);
                    return;
                }

                //3.调接口查询对账详情
                var add = new Dictionary<string, object>
                {
                    {"hospital_id", RenneZa.His.Common.His.his.HospitalCode},
                    {"guid", HuaXinYbPlug.ID},
                    {"mdtrtcertType", "0"},
                    {"qingsuantype",DuiZhangViewModel.QingSuanType},
                    {"begntime",DuiZhangViewModel.Begin?.Date},
                    {"endtime",DuiZhangViewModel.End?.Date.AddDays(1).AddSeconds(-1) },
                    {"gushutype",DuiZhangViewModel.GuiShuType},
                };
                // The end time is the end date's midnight plus one day minus one second, so the
                // query covers that whole day up to 23:59:59.
                List<dynamic> list = await HuaXinYbApi.ListDuiZhang(add);

                // One output line is built per HIS record, in the same order as the list.
                string[] items = new string[list.Count];
                int i = 0;
                foreach (var item in list)
                {
                    string dztxt = "";
                    decimal medfee_sumamt = NumberUtil.ToDecimal(item.medfee_sumamt);//医疗费用总额
                    // Fund payment is derived rather than read: a total of 100 with account pay 30
                    // and cash pay 20 gives 50.
                    decimal fund_pay_sumamt = NumberUtil.ToDecimal(item.medfee_sumamt) - NumberUtil.ToDecimal(item.acct_pay) - NumberUtil.ToDecimal(item.psn_cash_pay);
                    decimal acct_pay = NumberUtil.ToDecimal(item.acct_pay);//个人账户支出

                    // Column order is doctor, certificate number, visit number, total, fund pay,
                    // account pay and invoice number, separated by tabs, with CRLF after each row.
                    dztxt += string.Format("{0}", item.mdtrt_doctor);
                    dztxt += string.Format("\t{0}", item.mdtrt_cert_no);
                    dztxt += string.Format("\t{0}", item.mdtrt_no);
                    dztxt += string.Format("\t{0}", medfee_sumamt);
                    dztxt += string.Format("\t{0}", fund_pay_sumamt);
                    dztxt += string.Format("\t{0}", acct_pay);
                    dztxt += string.Format("\t{0}", item.med_inv_no);
                    dztxt += "\r\n";
                    items[i] = dztxt;
                    i++;

                }

                // Files live under the application's base directory, and the folder is created on
                // first use.
                var saveFilePath = AppDomain.CurrentDomain.BaseDirectory + "file\\ybfile";
                if (!Directory.Exists(saveFilePath))
                {
                    Directory.CreateDirectory(saveFilePath);
                }

                // The name carries the begin and end dates as yyyyMMdd joined by a hyphen, so each
                // date range maps to one file.
                var qzStr = DuiZhangViewModel.Begin?.Date.ToString("yyyyMMdd") + "-" + DuiZhangViewModel.End?.Date.ToString("yyyyMMdd");
                var duizhangyongFileName = "HIS门诊对账+" + qzStr + ".txt";
                var duizhangyongFilePath = saveFilePath + "\\" + duizhangyongFileName;
                // The old file for the same date range is removed first, because AppendAllText
                // would otherwise add to it.
                if (File.Exists(duizhangyongFilePath))
                {
                    File.Delete(duizhangyongFilePath);
                }
                // The text is written as UTF-8 without a byte-order mark.
                File.AppendAllText(duizhangyongFilePath, string.Concat(items), new UTF8Encoding(false));

                // Call9101 receives the file path; the "xmmtz_id" it returns is passed to the
                // download request below.
                JObject downLoadResult = Call9101(duizhangyongFilePath);
                var xmmtz_id = downLoadResult.Value<string>("xmmtz_id");
                var file_qury_no = downLoadResult.Value<string>("file_qury_no");

                YBException exp3 = null;
                var output3 = "";

                //获取对账文件
                param = new Dictionary<string, object>();
                // A new request is built for the download step, reusing the period values already
                // sent.
                ybReqParam = new Dictionary<string, object>();

                ybReqParam["setl_optins"] = DuiZhangPanelVM.SETL_OPTINS;
                ybReqParam["xmmtz_id"] = xmmtz_id;
                ybReqParam["stmt_begndate"] = DuiZhangPanelVM.STMT_BEGNDATE?.ToString(DateFormat);
                ybReqParam["stmt_enddate"] = DuiZhangPanelVM.STMT_ENDDATE?.ToString(DateFormat);
                ybReqParam["medfee_sumamt"] = DuiZhangPanelVM.MEDFEE_SUMAMT;
                ybReqParam["fund_pay_sumamt"] = DuiZhangPanelVM.FUND_PAY_SUMAMT;
                // Cash payment is the total minus fund payment, e.g. 100 minus 70 gives 30.
                ybReqParam["cash_payamt"] = DuiZhangPanelVM.MEDFEE_SUMAMT - DuiZhangPanelVM.FUND_PAY_SUMAMT;
                ybReqParam["fixmedins_setl_cnt"] = DuiZhangPanelVM.FIXMEDINS_SETL_CNT;
                ybReqParam["clr_type"] = DuiZhangPanelVM.CLR_TYPE;
                ybReqParam["is_have_refund"] = DuiZhangViewModel.IsHaveRefund ? "1" : "0";

                param["ybReqParam"] = ybReqParam;

                // As with the first call, a returned exception is rethrown into the catch block.
                exp3 = CallService(context, DownLoadBasifunc, InfuncPrefix + "download_file", param, ref output3);
                if (exp3 != null)
                {
                    throw exp3;
                }

                jsonObject = JsonConvert.DeserializeObject<JObject>(output3);
                var output3Json = jsonObject["outputJson"];
                // Both identifiers may be null if the response lacks them; they are passed to
                // Call9102 as they are.
                var xmmtz_id2 = output3Json["xmmtz_id"]?.ToString();
                var file_qury_no2 = output3Json["file_qury_no"]?.ToString();
                // Call9102 returns a local path that is opened as a zip archive.
                string downLoadDzPath = Call9102(xmmtz_id2, file_qury_no2);

                List<string> centreLines = new List<string>();
                using (ZipArchive archive = ZipFile.OpenRead(downLoadDzPath))
                {
                    // Only this entry is read; if it is absent, centreLines stays empty and no
                    // centre records are compared.
                    var entry = archive.GetEntry("DIC15101_YY_Data.txt");
                    if (entry != null)
                    {
                        using (var reader = new StreamReader(entry.Open(), new UTF8Encoding(false)))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                centreLines.Add(line);
                            }
                        }
                    }
                }

                var ybPatients = new List<object>();
                var excessivePatients = new List<object>();
                //退款需要删除重复数据
                if (!DuiZhangViewModel.IsHaveRefund)
                {
                    // Records are grouped by id, with null ids grouped under the empty string.
                    // Every member of a group with two or more entries is removed, not just the
                    // extra copies, so two records sharing an id both leave the list.
                    var repeatList = from p in list.GroupBy(item => item?.id ?? "") where p.Count() > 1 select p;
                    foreach (var duplicates in repeatList)//过来掉重复的退款数据
                    {
                        foreach (var duplicate in duplicates)
                        {
                            list.Remove(duplicate);
                        }
                    }
                }



                // A copy is taken so that matched records can be removed without changing the view
                // model's own patient collection.
                var newHisList = new List<dynamic>(DuiZhangViewModel.Patients);


                foreach (var line in centreLines)
                {
                    var values = line.Split('\t');
                    // A line with fewer than ten tab-separated fields aborts the whole run, and
                    // the download response is included in the message.
                    if (values.Length < 10)
                    {
                        throw new Exception("退款对账文件错误" + output3);
                    }

                    // Each centre line becomes a dynamic record keyed by the r_ field names, using
                    // the first ten columns.
                    IDictionary<string, object> currentYbPatient = new ExpandoObject();
                    currentYbPatient[r_mdtrt_doctor] = values[0];//经办编号
                    currentYbPatient[r_operator] = values[1];//经办人
                    currentYbPatient[r_dzDate] = values[2];//对账日期
                    currentYbPatient[r_med_cert_no] = values[3];//医疗证号
                    currentYbPatient[r_mdtrt_no] = values[4];//经办编号
                    currentYbPatient[r_psn_name] = values[5];//姓名
                    currentYbPatient[r_stmt_begn_date] = values[6];//开始时间
                    currentYbPatient[r_stmt_end_date] = values[7];//结束时间
                    currentYbPatient[r_medfee_sumamt] = values[8];//调节前医药费用 总额
                    currentYbPatient[r_psn_cash_pay] = values[9];//个人自付

                    //循环匹配字段
                    foreach (var pair in HuaXinYbPlug.DUI_ZHANG_RESULT_MAP)
                    {
                        // For each key in the map, a display value is stored under the key plus
                        // "_Name". A key whose value is absent from the record throws here.
                        currentYbPatient[pair.Key + "_Name"] = HuaXinYbPlug.GetFieldValueByKey(pair.Value, currentYbPatient[pair.Key].ToString());
                    }

                    ybPatients.Add(currentYbPatient);

                    //如果对账失败则
                    if (!"0".Equals(DuiZhangPanelVM.STMT_RSLT))
                    {

                        // Matching uses only the patient name, as an exact string comparison.
                        var patientList = list?.FindAll(patient => patient.psn_name?.ToString() == currentYbPatient[r_psn_name] as string);
                        if (patientList != null && patientList.Any())
                        {
                            var patient = patientList.FirstOrDefault();
                            // This removes every HIS record in the copy whose cash pay and account
                            // pay both equal those of the first name match, so more than one row
                            // can go.
                            newHisList.RemoveAll(item => item.psn_cash_pay == patient.psn_cash_pay && item.acct_pay == patient.acct_pay);
                            list.Remove(patient);
                        }
                        else
                        {
                            // A centre record with no HIS record of the same name is reported as a
                            // centre-only result.
                            excessivePatients.Add(currentYbPatient);
                        }

                    }
                }
                excessivePatients.ForEach(item => list.Remove(item));

                // The centre-only records and the HIS records left unmatched become the two result
                // lists shown to the user.
                DuiZhangViewModel.SetYBResultPatients(excessivePatients);
                DuiZhangViewModel.SetHisResultPatients(newHisList);


            }
            catch (Exception e)
            {
                // Every exception, including service errors and file errors, ends here. The
                // message is prefixed and shown, and the stack trace is logged under the plug-in
                // ID.
                DuiZhangViewModel.ShowErrorMsg("对账文件对账失败:" + e.Message, IconType.Error);
                //排查对账问题
                YBLogger.Log(HuaXinYbPlug.ID, "【山西华信对账文件对账失败】", e.StackTrace, "");
            }
        }
    }
}
