/*
 * Reconciles one period's medical insurance settlements against the hospital's own records. The
 * insurance service is called three times in sequence: it runs the statistics, returns a file
 * path, and then delivers that file. The file is read as GBK tab-separated rows. Hospital-side
 * settlement records are loaded through RaldaVioYbApi and matched to each row by four fields.
 * Matched rows drop the corresponding entries from a copy of DuiZhangViewModel.Patients, and
 * unmatched rows become the insurance-side result. State is shared through DuiZhangPanelVM
 * (request values and statistics result) and DuiZhangViewModel (messages, filters, result lists).
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using Application = System.Windows.Application;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// 医保公共服务操作类
    /// </summary>
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// Declared async void, so callers cannot await it or observe its failures; every exception
        /// raised inside the try block ends in the catch below as an on-screen message.
        /// </summary>
        public async void BizPullYbDuiZhang()
        {
            // Stops before any service call when the panel reports that reconciliation cannot be
            // done.
            if (!DuiZhangPanelVM.CanDoDuiZhang)
            {
                DuiZhangViewModel.ShowErrorMsg(Constant.医保未维护不能对账, IconType.Error);
                return; 
            }
            try
            {
                InitYbDuiZhang(); 
                //医保端统计
                var inputArgs = new Dictionary<string, object>();
                var param = new Dictionary<string, object>();
                param[_23100001_00.医保类型_p] = DuiZhangPanelVM.INSUTYPE;
                param[_23100001_00.清算类别] = DuiZhangPanelVM.CLR_TYPE;
                param[_23100001_00.结算经办机构] = DuiZhangPanelVM.SETL_OPTINS;
                // The begin date gets a midnight time and the end date an end-of-day time, so both
                // boundary days are fully covered; a null date leaves only the time text.
                param[_23100001_00.统计开始时段] = DuiZhangPanelVM.STMT_BEGNDATE?.ToString(DateFormat) + " 00:00:00";
                param[_23100001_00.统计结束时段] = DuiZhangPanelVM.STMT_ENDDATE?.ToString(DateFormat) + " 23:59:59";
                param[_23100001_00.医药_总额] = DuiZhangPanelVM.MEDFEE_SUMAMT;
                param[_23100001_00.基金支付_总额] = DuiZhangPanelVM.FUND_PAY_SUMAMT;
                param[_23100001_00.个人账户支付_总额] = DuiZhangPanelVM.ACCT_PAY;
                param[_23100001_00.定点医疗机构结算笔数] = DuiZhangPanelVM.FIXMEDINS_SETL_CNT;
                inputArgs["input"] = param;
                YBException exception = null;
                string result = null;
                string method = dcs._23100001_00_服务;
                // CallService reports failure by returning an exception rather than throwing, and
                // fills result by ref; rethrowing routes the failure to the shared catch.
                exception = CallService(context, method, method_对账, inputArgs, ref result);
                if (exception != null)
                {
                    throw exception;
                }
                // The statistics reply's output object supplies the result code and description,
                // both stored on the panel.
                var tjJObject = JsonConvert.DeserializeObject<JObject>(result).Value<JObject>(_23100001_00.output);
                DuiZhangPanelVM.STMT_RSLT = tjJObject.Value<string>(_23100001_00.统计结果);
                DuiZhangPanelVM.STMT_RSLT_DSCR = tjJObject.Value<string>(_23100001_00.统计结果描述);
                // Code "0" means the statistics failed and "101" means an earlier statistics task
                // is still running; any other code continues.
                if ("0".Equals(DuiZhangPanelVM.STMT_RSLT))
                {
                    DuiZhangViewModel.ShowErrorMsg(Constant.医保端统计失败, IconType.Warning);
                    return;
                }
                else if ("101".Equals(DuiZhangPanelVM.STMT_RSLT))
                {
                    DuiZhangViewModel.ShowErrorMsg(Constant.原统计任务正在后台运行, IconType.Error);
                    return;
                }

                inputArgs = new Dictionary<string, object>();
                param = new Dictionary<string, object>();
                param[_23100005_00.统计开始时段] = DuiZhangPanelVM.STMT_BEGNDATE?.ToString(DateFormat) + " 00:00:00";
                param[_23100005_00.统计结束时段] = DuiZhangPanelVM.STMT_ENDDATE?.ToString(DateFormat) + " 23:59:59";
                param[_23100005_00.清算类别] = DuiZhangPanelVM.CLR_TYPE;
                inputArgs["input"] = param;
                string method2 = dcs._23100005_00_服务;
                result = null;
                // The second call reuses the same period and clearing type, and its output is read
                // as a plain string that becomes the file path for the next request.
                exception = CallService(context, method2, method_任务状态, inputArgs, ref result);
                if (exception != null)
                {
                    throw exception;
                }
                string setlInfoArry = JsonConvert.DeserializeObject<JObject>(result).Value<string>(_23100005_00.output);


                inputArgs = new Dictionary<string, object>();
                param = new Dictionary<string, object>();
                param[_23100009_00.文件路径] = setlInfoArry;
                inputArgs["input"] = param;
                string method3 = dcs._23100009_00_服务;
                result = null;
                // The third call's result is used afterwards as the path of a local text file.
                exception = CallService(context, method3, method_显示txt, inputArgs, ref result, multTime: true);
                if (exception != null)
                {
                    throw exception;
                }
                DuiZhangViewModel.ShowErrorMsg(result, IconType.Error);
                // Each line of the file is decoded as GBK and becomes one insurance-side
                // settlement row.
                var contents = File.ReadAllLines(result, Encoding.GetEncoding("GBK"));
                var ybPatients = new List<object>();
                // The end bound is the end date plus one day minus one second, which is the last
                // second of the end day.
                var datas = new Dictionary<string, object>
                {
                    { "ORGID", RenneZa.His.Common.His.his.HospitalCode },
                    { "USERID", RaldaVioYbPlug.ID },
                    { "开单科室", "0" },
                    { "清算类型", DuiZhangViewModel.QingSuanType },
                    { "dtStart", DuiZhangViewModel.Begin?.Date },
                    { "dtEnd", DuiZhangViewModel.End?.Date.AddDays(1).AddSeconds(-1) },
                    { "归属", DuiZhangViewModel.GuiShuType }
                };
                var refunds = await RaldaVioYbApi.ListDuiZhang(datas);
                // When IsHaveRefund is false, records are grouped by 结算登记号 and every record in a
                // group of two or more is removed, so a registration number seen twice loses both
                // records while a single record stays.
                if(DuiZhangViewModel.IsHaveRefund == false)
                {
                    foreach (var refundGroups in from r in refunds
                                                 group r by (string)r.结算登记号 into newGroup
                                                 select newGroup)
                    {
                        if (refundGroups.Count() > 1)
                        {
                            foreach (var refundGroup in refundGroups)
                            {
                                refunds.Remove(refundGroup);
                            }
                        }
                    }
                }

                // A copy is taken so removals below do not alter DuiZhangViewModel.Patients until
                // the copy is handed back at the end.
                var patients = new List<dynamic>(DuiZhangViewModel.Patients);

                foreach (string content in contents)
                {
                    var items = content.Split('\t');
                    // At least 47 tab-separated fields (indexes 0 to 46) are required and extra
                    // fields are ignored; one short line aborts the whole reconciliation.
                    if (items.Length < 47)
                    {
                        throw new Exception("[下载对账数据]数据长度不足 \r\n" + result);
                    }
                    dynamic ybPatient = new ExpandoObject();
                    ybPatient.交易流水号 = items[0];
                    ybPatient.医保统筹结算文件名称 = items[1];
                    ybPatient.人员编号 = items[2];
                    ybPatient.姓名 = items[3];
                    ybPatient.姓名2 = items[4];
                    ybPatient.身份证号码 = items[5];
                    ybPatient.个人电脑号 = items[6];
                    ybPatient.医保唯一交易号 = items[7];
                    ybPatient.结算时间 = items[8];
                    ybPatient.结算唯一序列号 = items[9];
                    ybPatient.核心编号 = items[10];
                    ybPatient.交易业务 = items[11];
                    ybPatient.参保地医疗机构编号 = items[12];
                    ybPatient.参保地医疗机构名称 = items[13];
                    ybPatient.结算方式 = items[14];
                    ybPatient.医药总费用 = items[15];
                    ybPatient.基金支付费用 = items[16];
                    ybPatient.现金支付费用 = items[17];
                    ybPatient.个人账户支付费用 = items[18];
                    ybPatient.申报总费用 = items[19];
                    ybPatient.申报基金支付费用 = items[20];
                    ybPatient.申报现金支付费用 = items[21];
                    ybPatient.申报个人账户支付费用 = items[22];
                    ybPatient.审核日期 = items[23];
                    ybPatient.审核费用总额 = items[24];
                    ybPatient.审核增加费用总额 = items[25];
                    ybPatient.审核剔除费用 = items[26];
                    ybPatient.审核剔除智能审核费用 = items[27];
                    ybPatient.审核拒付费用 = items[28];
                    ybPatient.审核符合费用 = items[29];
                    ybPatient.审核自费费用 = items[30];
                    ybPatient.审核不合规费用 = items[31];
                    ybPatient.审核扣伤残人员补助费用 = items[32];
                    ybPatient.审核结算支付金额 = items[33];
                    ybPatient.统筹类型 = items[34];
                    ybPatient.结算比例 = items[35];
                    ybPatient.超限价费用 = items[36];
                    ybPatient.拆零药品费用 = items[37];
                    ybPatient.无自理比付费目录外药品金额 = items[38];
                    ybPatient.超责任范围金额 = items[39];
                    ybPatient.大额购药金额 = items[40];
                    ybPatient.医药机构申报时间 = items[41];
                    ybPatient.医疗机构审核时间 = items[42];
                    ybPatient.经办机构供方结算时间 = items[43];
                    ybPatient.参保地医疗机构确认时间 = items[44];
                    ybPatient.经办员 = items[45];
                    ybPatient.经办日期 = items[46];

                    // Each map entry adds a derived field named after the source field plus the
                    // 统计结果 suffix, computed from the raw field text; each key must name one of the
                    // fields set above.
                    foreach (var item in DUI_ZHANG_RESULT_MAP)
                    {
                        ((IDictionary<string, object>)ybPatient)[item.Key + _23100009_00.统计结果] = GetFieldValueByKey(item.Value, ((IDictionary<string, object>)ybPatient)[item.Key].ToString());
                    }

                    if (!"0".Equals(DuiZhangPanelVM.STMT_RSLT))
                    {
                        // decimal.Parse throws on a non-numeric total, and that failure ends the
                        // reconciliation through the catch.
                        decimal pZJE = decimal.Parse(ybPatient.医药总费用.ToString());

                        // A row matches a hospital record when transaction serial number,
                        // settlement file name, person number and name are all equal.
                        var search = refunds?.FindAll(m => ybPatient.交易流水号 == m.交易流水号
                        && ybPatient.医保统筹结算文件名称 == m.医保统筹结算文件名称
                        && ybPatient.人员编号 == m.人员编号
                        && ybPatient.姓名 == m.姓名);

                        if (search != null && search.Any())
                        {
                            foreach (var refund in search)
                            {
                                // For each matching record, hospital patients with the same four
                                // fields and an opposite total are removed; a file total of 120.50
                                // removes a patient whose pZJE is -120.50.
                                patients.RemoveAll(n => ybPatient.交易流水号 == n.交易流水号
                                && ybPatient.医保统筹结算文件名称 == n.医保统筹结算文件名称
                                && ybPatient.人员编号 == n.人员编号
                                && ybPatient.姓名 == n.姓名
                                && pZJE == -n.pZJE);
                                // The consumed record is removed so a later file row cannot match
                                // it again.
                                refunds.Remove(refund);
                            }
                        }
                        else
                        {
                            // Only rows with no matching hospital record are reported as
                            // insurance-side results.
                            ybPatients.Add(ybPatient);
                        }
                    }
                }

                ybPatients.FindAll(delegate (object o) { return ((IDictionary<string, object>)o).TryGetValue("SaveType", out var saveType) && "0".Equals(saveType as string); }).ForEach(r => { if (!ybPatients.Contains(r)) ybPatients.Add(r); });

                // The unmatched insurance rows and the remaining hospital patients are published
                // to the view model as the two result sets.
                DuiZhangViewModel.SetYBResultPatients(ybPatients);
                DuiZhangViewModel.SetHisResultPatients(patients);
            }
            catch (Exception ex)
            {
                // Failures from the service calls, file reading, parsing and the API call are all
                // reported here with the 对账失败 prefix.
                DuiZhangViewModel.ShowErrorMsg($@"对账失败：{ex.Message}", IconType.Error); 
            }
        }
    }


}
