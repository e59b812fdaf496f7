/*
 * Builds the dictionary rows sent to the medical-insurance service and polls a mobile QR payment
 * until it settles. The nested builders each append one row per diagnosis, surgery or fee item to
 * lists they hold, with keys given directly or through string-table lookups, so callers must
 * assign those lists before adding. MobilePayState carries the request inputs, the wait dialog and
 * the last response between the caller and PollPaymentAsync. That method repeatedly calls service
 * 11205, shows the returned order status in the dialog, and closes the dialog once the payment
 * settles or fails, leaving any error in ex.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Plug;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        private sealed partial class ClaimInfoCollector
        {
            /// <summary>
            /// Appends one surgery row to oprninfo. The date uses DateFormat, while
            /// AddOperationRecord instead records begin and end times with DateTimeFormat and
            /// leaves out the doctor and anesthetist names.
            /// </summary>
            internal void AddSurgeryRecord(YBSurgery surgery)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["oprn_oprt_type"] = surgery.Type;
                dict["oprn_oprt_name"] = surgery.Name;
                dict["oprn_oprt_code"] = surgery.Code;
                dict["oprn_oprt_date"] = surgery.Date.ToString(DateFormat);
                dict["anst_type"] = surgery.AnesthesiaType;
                dict["oper_name"] = surgery.DoctorName;
                dict["oper_code"] = surgery.DoctorId;
                dict["anst_name"] = surgery.AnesthesiaDoctorName;
                dict["anst_way_code"] = surgery.AnesthesiaDoctorId;
                oprninfo.Add(dict);
            }
        }

        /// <summary>
        /// Holds the row lists that its Add methods append to. All three lists must be assigned
        /// before the matching method is called, or the Add call throws.
        /// </summary>
        private sealed class ReportRecordBuilder
        {
            public List<Dictionary<string, object>> opspdiseinfo;
            /// <summary>
            /// Persists across AddDiseaseRecord calls so only one diagnosis in the list is marked
            /// as main.
            /// </summary>
            public bool mainFlag;
            public List<Dictionary<string, object>> diseinfo;
            public List<Dictionary<string, object>> oprninfo;

            /// <summary>
            /// Reads two members from diag through dynamic binding at run time, so any object
            /// exposing those members works. If diag lacks them, the binder throws when the call
            /// site is invoked.
            /// </summary>
            internal void AddOperationDiseaseRecord(object diag)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Each call site is created on first use and kept in CallSiteCache8, so later
                // calls reuse the bound site instead of rebinding.
                if (CallSiteCache8.ReadTag == null)
                {
                    // Binding in the context of RaldaVioYbPlug decides which members of diag are
                    // accessible.
                    CallSiteCache8.ReadTag = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(402944), typeof(RaldaVioYbPlug), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                dict["oprn_oprt_name"] = CallSiteCache8.ReadTag.Target(CallSiteCache8.ReadTag, diag);
                if (CallSiteCache8.ReadNote == null)
                {
                    CallSiteCache8.ReadNote = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(402976), typeof(RaldaVioYbPlug), new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                dict["oprn_oprt_code"] = CallSiteCache8.ReadNote.Target(CallSiteCache8.ReadNote, diag);
                opspdiseinfo.Add(dict);
            }

            internal void AddDiseaseRecord(YBDiagnosis diag)
            {
                // Non-main rows get "0". Once mainFlag is set, every later diagnosis gets "0" even
                // if its type also matches. For example, with types main, main, other, only the
                // first row gets the looked-up flag value.
                string isMain = "0";
                if (!mainFlag)
                {
                    // Accepts either the looked-up type value or the literal Chinese label, so
                    // both spellings of the main type count.
                    if (StringTable.StringLookup.Lookup(804).Equals(diag.Type) || "主要诊断".Equals(diag.Type))
                    {
                        isMain = StringTable.StringLookup.Lookup(804);
                        mainFlag = true;
                    }
                }

                Dictionary<string, object> dise = new Dictionary<string, object>();
                dise["diag_type"] = diag.Type;
                dise["dise_code"] = diag.ICDCode;
                dise["dise_name"] = diag.Name;
                // A null admission condition is sent as an empty string rather than null.
                dise["adm_cond"] = diag.InStatus ?? "";
                dise["maindiag_flag"] = isMain;
                diseinfo.Add(dise);
            }

            internal void AddOperationRecord(YBSurgery surgery)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["oprn_oprt_type"] = surgery.Type;
                dict["oprn_oprt_name"] = surgery.Name;
                dict["oprn_oprt_code"] = surgery.Code;
                dict["anst_type"] = surgery.AnesthesiaType;
                dict["oper_code"] = surgery.DoctorId;
                dict["anst_way_code"] = surgery.AnesthesiaDoctorId;
                // Missing begin, end or anesthesia times are sent as null instead of a formatted
                // string.
                dict[StringTable.StringLookup.Lookup(403084)] = surgery.Begin.HasValue ? surgery.Begin.Value.ToString(DateTimeFormat) : null;
                dict[StringTable.StringLookup.Lookup(403124)] = surgery.End.HasValue ? surgery.End.Value.ToString(DateTimeFormat) : null;
                dict[StringTable.StringLookup.Lookup(230596)] = surgery.AnesthesiaBegin.HasValue ? surgery.AnesthesiaBegin.Value.ToString(DateTimeFormat) : null;
                dict[StringTable.StringLookup.Lookup(230626)] = surgery.AnesthesiaEnd.HasValue ? surgery.AnesthesiaEnd.Value.ToString(DateTimeFormat) : null;
                oprninfo.Add(dict);
            }
        }

        private sealed class MobilePayState
        {
            /// <summary>
            /// payOrdId, payToken and ybPatient must be set before polling, because every query
            /// sends them.
            /// </summary>
            public string payOrdId;
            public string payToken;
            public YBMobileQRPatient ybPatient;
            public Dictionary<string, object> postData;
            public YBException ex;
            public string result;
            public string method;
            public RaldaVioYbPlug Owner;
            public List<Dictionary<string, object>> diseinfoList;
            public List<Dictionary<string, object>> feedetailList;
            public WaitingTitleDialog TitleDialog;
            public Dictionary<string, object> data;
            public JObject resultObj;
            public JObject resultData;
            public string ordStas;
            /// <summary>
            /// Must contain every status code the service can return. A missing key throws inside
            /// the poll and ends it as a failure.
            /// </summary>
            public Dictionary<string, string> ordStasMap;
            /// <summary>
            /// Set from outside to stop polling. When it is set, the poll does not close the dialog
            /// itself.
            /// </summary>
            public bool isBreak;
            public FragmentDialogWindow dialog;

            internal void AddDiseaseEntry(YBDiagnosis d)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["pubm_otp_reg_seq_no"] = "";
                // Sequence numbers follow the list order and start at 1. If the list already holds
                // two rows, the new row gets 3.
                dict["diag_seq"] = diseinfoList.Count + 1;
                dict[StringTable.StringLookup.Lookup(356450)] = d.ICDCode;
                dict[StringTable.StringLookup.Lookup(399096)] = d.Name;
                dict[StringTable.StringLookup.Lookup(403184)] = "";
                dict[StringTable.StringLookup.Lookup(403204)] = "";
                dict[StringTable.StringLookup.Lookup(403226)] = "";
                // Formats the diagnosis date as an eight-digit year, month and day with no
                // separators.
                dict["oper_date"] = d.Date.ToString("yyyyMMdd");
                dict[StringTable.StringLookup.Lookup(211060)] = StringTable.StringLookup.Lookup(804);
                diseinfoList.Add(dict);
            }

            internal void AddPrescriptionItems(YBMenZhenChuFang cf)
            {
                // Adds one fee row per prescription detail, in the order of the details list.
                cf.ChuFangItemDetails.ForEach(AddFeeDetailEntry);
            }

            internal void AddFeeDetailEntry(YBMenZhenChuFangDetails item)
            {
                // Every value in this row is an empty string and nothing is read from item, so the
                // list only gains one placeholder row per detail.
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict[StringTable.StringLookup.Lookup(403272)] = "";
                dict[StringTable.StringLookup.Lookup(207558)] = "";
                dict[StringTable.StringLookup.Lookup(207296)] = "";
                dict[StringTable.StringLookup.Lookup(207742)] = "";
                dict[StringTable.StringLookup.Lookup(207678)] = "";
                dict[StringTable.StringLookup.Lookup(201428)] = "";
                dict[StringTable.StringLookup.Lookup(207354)] = "";
                dict[StringTable.StringLookup.Lookup(403294)] = "";
                dict[StringTable.StringLookup.Lookup(214684)] = "";
                dict[StringTable.StringLookup.Lookup(214710)] = "";
                dict[StringTable.StringLookup.Lookup(403320)] = "";
                dict[StringTable.StringLookup.Lookup(195764)] = "";
                dict[StringTable.StringLookup.Lookup(195774)] = "";
                dict[StringTable.StringLookup.Lookup(403356)] = "";
                dict[StringTable.StringLookup.Lookup(403380)] = "";
                dict[StringTable.StringLookup.Lookup(403408)] = "";
                dict[StringTable.StringLookup.Lookup(403426)] = "";
                dict[StringTable.StringLookup.Lookup(403452)] = "";
                dict[StringTable.StringLookup.Lookup(403480)] = "";
                dict[StringTable.StringLookup.Lookup(403508)] = "";
                dict[StringTable.StringLookup.Lookup(403532)] = "";
                dict[StringTable.StringLookup.Lookup(403556)] = "";
                dict[StringTable.StringLookup.Lookup(403586)] = "";
                dict[StringTable.StringLookup.Lookup(403616)] = "";
                dict[StringTable.StringLookup.Lookup(403644)] = "";
                dict[StringTable.StringLookup.Lookup(403672)] = "";
                dict[StringTable.StringLookup.Lookup(403700)] = "";
                dict[StringTable.StringLookup.Lookup(403732)] = "";
                dict[StringTable.StringLookup.Lookup(403752)] = "";
                dict[StringTable.StringLookup.Lookup(403780)] = "";
                dict[StringTable.StringLookup.Lookup(403812)] = "";
                dict[StringTable.StringLookup.Lookup(403838)] = "";
                dict[StringTable.StringLookup.Lookup(403868)] = "";
                dict[StringTable.StringLookup.Lookup(207576)] = "";
                dict[StringTable.StringLookup.Lookup(196202)] = "";
                dict[InputNames.extJson] = "";
                feedetailList.Add(dict);
            }

            /// <summary>
            /// Polls order status every 800 ms until isBreak is set, payment settles or a query fails. Failures are
            /// not rethrown: they end up in ex, so the caller must read ex after the dialog
            /// returns.
            /// </summary>
            internal async Task PollPaymentAsync()
            {
                try
                {
                    // isBreak is checked only at the top of each pass, so a stop request takes
                    // effect after the current query and delay finish.
                    while (!isBreak)
                    {
                        TitleDialog.Model.Text = "正在查询支付结果...\r\n";
                        // The request is rebuilt on every pass from the same inputs. Only the
                        // response changes between queries.
                        data = new Dictionary<string, object>();
                        data[InputNames.PayOrdId] = payOrdId;
                        data[InputNames.OrgCode] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode;
                        data[InputNames.PayToken] = payToken;
                        data[InputNames.PayEvenCode] = ybPatient.IDNo;
                        data[InputNames.IdName] = ybPatient.Name;
                        data[InputNames.IdCode] = ybPatient.IDType;
                        data[InputNames.extJson] = "";

                        postData = new Dictionary<string, object>();
                        postData[InputNames.data] = data;

                        // Clears the previous pass's error and response so stale values are never
                        // read as the new query's outcome.
                        ex = null;
                        result = null;

                        method = "11205";
                        resultObj = null;
                        resultData = null;

                        // CallService returns its error instead of throwing and fills result
                        // through the ref argument.
                        ex = CallService(Owner.context, method, "11205门诊医师扫码支付结果查询", postData, ref result, "", false, "");

                        // Rethrowing sends the service error to the YBException catch below, which
                        // stores it back in ex and ends polling.
                        if (ex != null)
                            throw ex;

                        resultObj = JsonConvert.DeserializeObject<JObject>(result);
                        // A response without a data object is treated as a failure through the
                        // exception below.
                        resultData = resultObj.Value<JObject>(InputNames.data);

                        if (resultData == null)
                            throw new Exception("没有返回数据");

                        ordStas = resultData.Value<string>(OutputNames.OrdStas);
                        // A missing or non-numeric status makes int.Parse throw. The general catch
                        // turns that into a YBException in ex.
                        var o = int.Parse(ordStas);

                        // Below 6 shows progress and above 6 fails. Exactly 6 means settled, so
                        // polling ends and the dialog is closed.
                        if (o < 6)
                        {
                            // Statuses below 6 only update the dialog text and keep polling.
                            TitleDialog.Model.Text = "支付进度：" + ordStasMap[ordStas] + "\r\n正在查询进度";
                        }
                        else if (o > 6)
                        {
                            throw new Exception("支付失败：" + ordStasMap[ordStas]);
                        }
                        else
                        {
                            // On a settled payment ex is still null, so the check after the loop
                            // does not close the dialog a second time.
                            dialog.ResultOk();
                            break;
                        }

                        // Waits 800 ms between queries. Settled and failed payments leave the loop
                        // before reaching this wait.
                        await Task.Delay(800);
                    }
                }
                catch (YBException e)
                {
                    // Service errors are kept as they are so the caller sees the original
                    // YBException.
                    ex = e;
                }
                catch (Exception e)
                {
                    // Any other exception is wrapped with its message and the owner's context, so
                    // the caller only needs to check ex.
                    ex = new YBException(e.Message, Owner.context);
                }

                // Closes the dialog on failure so the caller can read ex. If polling was stopped
                // through isBreak, the dialog is left as it is.
                if (ex != null && !isBreak)
                {
                    dialog.ResultOk();
                }
            }
        }
    }
}
