using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// Accumulates claim rows into lists owned by the caller. The lists must be assigned before
        /// any Add call, and mainFlag must be false for a fresh record.
        /// </summary>
        private sealed class ClaimRecordBuilder
        {
            public List<Dictionary<string, object>> opspdiseinfo;

            public bool mainFlag;

            public List<Dictionary<string, object>> diseinfo;

            public List<Dictionary<string, object>> oprninfo;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void AddOpsDiagnosisInfo(dynamic diag)
            {
                Dictionary<string, object> opspdisedat = new Dictionary<string, object>();
                opspdisedat["oprn_oprt_name"] = diag.diseinfo;
                opspdisedat["oprn_oprt_code"] = diag.oprninfo;
                opspdiseinfo.Add(opspdisedat);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void AddDiagnosisInfo(YBDiagnosis diag)
            {
                Dictionary<string, object> row5 = new Dictionary<string, object>();
                row5["diatype"] = diag.Type;
                row5["dise_code"] = diag.ICDCode;
                row5["dise_name"] = diag.Name;
                // A null InStatus is sent as an empty remark rather than null.
                row5["remark"] = diag.InStatus ?? "";
                string mainFlagCode = "2";
                // mainFlag persists across calls. Only the first diagnosis of type "0" or "2" is
                // marked main ("0"), and every later row gets "2". For types [1, 2, 0] the flags
                // are [2, 0, 2].
                if (!mainFlag)
                {
                    if ("0".Equals(diag.Type) || "2".Equals(diag.Type))
                    {
                        mainFlagCode = "0";
                        mainFlag = true;
                    }
                }
                row5["main_flag"] = mainFlagCode;
                diseinfo.Add(row5);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void AddSurgeryInfo(YBSurgery surgery)
            {
                Dictionary<string, object> row6 = new Dictionary<string, object>();
                row6["opdrtype"] = surgery.Type;
                row6["oprn_oprt_name"] = surgery.Name;
                row6["oprn_oprt_code"] = surgery.Code;
                row6["ansthmd_name"] = surgery.AnesthesiaType;
                row6["oprn_dr_name"] = surgery.DoctorId;
                row6["ansth_dr_name"] = surgery.AnesthesiaDoctorId;
                // A missing time is serialized as null, not an empty string, because of the
                // null-conditional.
                row6["oprn_oprt_date"] = surgery.Begin?.ToString(DateTimeFormat);
                row6["oprn_endt"] = surgery.End?.ToString(DateTimeFormat);
                row6["natndr_begndate"] = surgery.AnesthesiaBegin?.ToString(DateTimeFormat);
                row6["natndr_endndate"] = surgery.AnesthesiaEnd?.ToString(DateTimeFormat);
                oprninfo.Add(row6);
            }
        }

        /// <summary>
        /// Holds every value shared by the mobile payment steps. diseinfoList and feedetailList
        /// must be set before rows are added.
        /// </summary>
        private sealed class MobilePayState
        {
            public string payOrdId;

            public string payToken;

            public YBMobileQRPatient ybPatient;

            public Dictionary<string, object> postData;

            public YBException ex;

            public string result;

            public string method;

            public HuaXinYbPlug Owner;

            public List<Dictionary<string, object>> diseinfoList;

            public List<Dictionary<string, object>> feedetailList;

            public WaitingTitleDialog WaitDialog;

            public Dictionary<string, object> data;

            public JObject resultObj;

            public JObject resultData;

            public string ordStas;

            public Dictionary<string, string> ordStasMap;

            public bool isBreak;

            public FragmentDialogWindow dialog;

            public Action<YBMenZhenChuFangDetails> DetailAction;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public MobilePayState()
            {
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void AddDiagnosisRow(YBDiagnosis d)
            {
                Dictionary<string, object> diseinfo = new Dictionary<string, object>();
                diseinfo["diseaseCode"] = "";
                // The 1-based position in the list, so the third row added gets sort 3. This holds
                // only if rows are added solely through this method.
                diseinfo["sort"] = diseinfoList.Count + 1;
                diseinfo["diaCode"] = d.ICDCode;
                diseinfo["diaName"] = d.Name;
                diseinfo["acupunCode"] = "";
                diseinfo["acupunName"] = "";
                diseinfo["disdocName"] = "";
                diseinfo["diaDate"] = d.Date.ToString("yyyy-MM-dd HH:mm:ss");
                diseinfo["diaSever"] = "0";
                diseinfoList.Add(diseinfo);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void AddPrescriptionDetails(YBMenZhenChuFang cf)
            {
                // The delegate is created on first use and cached in DetailAction, so later
                // prescriptions reuse it. Every detail item adds one row.
                cf.ChuFangItemDetails.ForEach(DetailAction ?? (DetailAction = AddDetailRow));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void AddDetailRow(YBMenZhenChuFangDetails item)
            {
                Dictionary<string, object> fee = new Dictionary<string, object>();
                fee["feeSubType"] = "";
                fee["orgFeeCode"] = "";
                fee["psnPrcFeeItemLv"] = "";
                fee["lmtUsedFlag"] = "";
                fee["hilstFlag"] = "";
                fee["orgFeeDet"] = "";
                fee["empFlag"] = "";
                fee["trdnChrgcitmLv"] = "";
                fee["feeMemo"] = "";
                fee["feeMemo"] = "";
                fee["opspDiseName"] = "";
                fee["optins"] = "";
                fee["prscItemLv"] = "";
                fee["comnItemName"] = "";
                fee["hospLv"] = "";
                fee["feedetlChkCaty"] = "";
                fee["feedetlClss"] = "";
                fee["feedetlDscrp"] = "";
                fee["feedetlGene"] = "";
                fee["feedetlPrcnt"] = "";
                fee["feedetlSn"] = "";
                fee["feedetlType"] = "";
                fee["itemBoxFlag"] = "";
                fee["itemCode"] = item.YBItemCode;
                fee["itemName"] = item.YBItemName;
                fee["mdtrtcertType"] = "";
                fee["medfeeSumamt"] = item.TotalAmount;
                fee["medinsPayPrcnt"] = "";
                fee["opspMdtrtId"] = "";
                fee["pkgSn"] = "";
                fee["rx_no"] = "";
                fee["totlVumeFigrId"] = "";
                fee["tramPhfreqvaltInd"] = "";
                fee["tramhiNegoDrugFlag"] = "";
                fee["chrgBchno"] = "";
                fee["clcPriceUpperLimitAmt"] = "";
                fee["resv"] = "";
                feedetailList.Add(fee);
            }

            /// <summary>
            /// Polls the platform until isBreak is set, payment settles or an error occurs. Every failure ends the
            /// loop and is stored in ex as a YBException, so callers read ex rather than catching.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal async Task PollOrderStatusAsync()
            {
                try
                {
                    while (!isBreak)
                    {
                        WaitDialog.Model.Text = "正在查询支付状态...";
                        data = new Dictionary<string, object>();
                        data["payOrdId"] = payOrdId;
                        data["hospOrdNo"] = Common.His.his.PointOrgCode;
                        data["payToken"] = payToken;
                        data["reg_cert_no"] = ybPatient.IDNo;
                        data["reg_psn_name"] = ybPatient.Name;
                        data["certType"] = ybPatient.IDType;
                        data["resv"] = "";
                        postData = new Dictionary<string, object>();
                        postData["data"] = data;
                        // Cleared before every call so that the check after CallService only sees
                        // this round's error, and stale results never survive a failed round.
                        ex = null;
                        result = null;
                        method = "WempQryOrdPayRslt";
                        resultObj = null;
                        resultData = null;
                        // Query transaction "2205". A non-null return is rethrown so the catch
                        // below keeps it as-is instead of wrapping it again.
                        ex = HuaXinYbPlug.CallService(Owner.context, method, "2205", postData, ref result, "", false, "");
                        if (ex != null)
                        {
                            throw ex;
                        }
                        resultObj = JsonConvert.DeserializeObject<JObject>(result);
                        // Value<JObject> yields null when "data" is absent, which is handled next.
                        resultData = resultObj.Value<JObject>("data");
                        if (resultData == null)
                        {
                            throw new Exception("医保平台返回错误:返回结果没有包含data字段");
                        }
                        ordStas = resultData.Value<string>("ordStas");
                        // A null or non-numeric ordStas throws here. A status missing from
                        // ordStasMap throws KeyNotFoundException below. Both are wrapped into ex
                        // by the catch further down.
                        int statusCode = int.Parse(ordStas);
                        // Below 6 shows a retry message and keeps polling, exactly 6 means settled,
                        // so polling ends and the dialog is closed, and above 6 ends the loop with
                        // the mapped status as the error text.
                        if (statusCode < 6)
                        {
                            WaitDialog.Model.Text = "本次" + ordStasMap[ordStas] + "失败，1秒后重试...";
                        }
                        else if (statusCode > 6)
                        {
                            throw new Exception("订单" + ordStasMap[ordStas]);
                        }
                        else
                        {
                            dialog.ResultOk();
                            break;
                        }
                        // A fixed 800 ms pause between queries.
                        await Task.Delay(800);
                    }
                }
                catch (YBException ybEx)
                {
                    ex = ybEx;
                }
                catch (Exception ex2)
                {
                    ex = new YBException(ex2.Message, Owner.context);
                }
                // ResultOk is only raised for an error while isBreak is still false. Once isBreak
                // is set, this method leaves the dialog alone.
                if (ex != null && !isBreak)
                {
                    dialog.ResultOk();
                }
            }
        }

#if false // the compiler's state machine of an async method (a decompiler leftover); nothing uses it
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private partial struct DuiZhangCommandStateMachine : System.Runtime.CompilerServices.IAsyncStateMachine
        {
            public int State;

            public System.Runtime.CompilerServices.AsyncVoidMethodBuilder Builder;

            public HuaXinYbPlug Owner;

            private System.Runtime.CompilerServices.TaskAwaiter<List<object>> Awaiter;
        }
#endif
    }
}
