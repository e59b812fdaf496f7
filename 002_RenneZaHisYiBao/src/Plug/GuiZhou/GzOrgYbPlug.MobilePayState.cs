/*
 * Nested state holders for the plug, each keeping the values that a dialog callback or background
 * task needs and writing its outcome back into its own fields. MobilePayState builds diagnosis and
 * fee-detail rows for a mobile QR payment, then polls the order status through CallService until
 * the order settles, fails or isBreak is raised. Any failure is left in ex for the caller to read
 * after the dialog closes. BusinessDialogState records the pair chosen in a selection dialog,
 * MedinsInfoContext loads institution records with method 2301 into an edit view model, and
 * KeyFilterState matches patients against a search key.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州医保插件
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class KeyFilterState
        {
            /// <summary>
            /// True when key occurs as a case-sensitive substring of either the certificate code or
            /// the registration number, so a partial number typed by the user still matches.
            /// </summary>
            internal bool IsMatch(YBZhuYuanPatientQueryPatient p)
            {
                return p.ResultData.CodeCert.Contains(key) || p.ResultData.RegNo.Contains(key);
            }
        }

        private sealed class MobilePayState
        {
            public string payOrdId;

            public string payToken;

            public YBMobileQRPatient ybPatient;

            public Dictionary<string, object> postData;

            /// <summary>
            /// Holds the outcome of RunPaymentAsync: null after a settled payment, otherwise the
            /// failure wrapped as a YBException.
            /// </summary>
            public YBException ex;

            public string result;

            public string method;

            public GzOrgYbPlug Plug;

            public List<Dictionary<string, object>> diseinfoList;

            public List<Dictionary<string, object>> feedetailList;

            /// <summary>
            /// Its Model.Text is the progress message that is rewritten on every polling pass.
            /// </summary>
            public WaitingTitleDialog fgm;

            public Dictionary<string, object> data;

            public JObject resultObj;

            public JObject resultData;

            public string ordStas;

            /// <summary>
            /// Maps a status code string to the text shown in progress and error messages; a code
            /// missing from the map throws during polling.
            /// </summary>
            public Dictionary<string, string> ordStasMap;

            /// <summary>
            /// Read only at the top of each polling pass, so setting it stops the loop after the
            /// current request and delay finish.
            /// </summary>
            public bool isBreak;

            public RenneZa.Common.Fragments.FragmentDialogWindow dialog;

            /// <summary>
            /// Cached delegate for AddPrescriptionItem, created on the first call to
            /// AddPrescriptionItems and reused afterwards.
            /// </summary>
            public Action<YBMenZhenChuFangDetails> prescriptionItemAction;

            /// <summary>
            /// Appends one diagnosis row; SEQ_NO is the list count plus one, so sequence numbers
            /// are 1-based in insertion order (the third diagnosis added gets 3).
            /// </summary>
            internal void AddDiagnosis(YBDiagnosis d)
            {
                Dictionary<string, object> item = new Dictionary<string, object>();
                item.Add("LTIMES", "");
                item.Add("SEQ_NO", diseinfoList.Count + 1);
                item.Add("DIS_CODG", d.ICDCode);
                item.Add("DIS_CODGNM", d.Name);
                item.Add("MCS_CODE", "");
                item.Add("FPSC_NO", "");
                item.Add("AGNO_NO", "");
                // The date is sent as eight digits: year, month, day.
                item.Add("DIS_CODG_DATE", d.Date.ToString("yyyyMMdd"));
                item.Add("ACOD", "I");
                diseinfoList.Add(item);
            }

            internal void AddPrescriptionItems(YBMenZhenChuFang cf)
            {
                // Adds one fee-detail row per prescription detail, in the order of
                // ChuFangItemDetails.
                cf.ChuFangItemDetails.ForEach(prescriptionItemAction ?? (prescriptionItemAction = new Action<YBMenZhenChuFangDetails>(AddPrescriptionItem)));
            }

            /// <summary>
            /// Appends a row in which every field holds an empty string; the detail argument is not
            /// read, so each row has the same content.
            /// </summary>
            internal void AddPrescriptionItem(YBMenZhenChuFangDetails item)
            {
                Dictionary<string, object> item2 = new Dictionary<string, object>();
                item2.Add("LTIMES", "");
                item2.Add("SEQ_NO", "");
                item2.Add("MCS_CODE", "");
                item2.Add("FEE_OCUR_TIME", "");
                item2.Add("HOSP_APPR_FLAG", "");
                item2.Add("MED_DETL_CLAS_CODE", "");
                item2.Add("MED_TYPE", "");
                item2.Add("FEE_DETL_SN", "");
                item2.Add("HAI_FLAG", "");
                item2["HAI_FLAG"] = "";
                item2.Add("TCM_DRUG_USED_WAY_CODE", "");
                item2.Add("TCM_PRAC_AMT", "");
                item2.Add("SELF_PAY_AMT", "");
                item2.Add("CNTY_APPY_AMT", "");
                item2.Add("DOSE_ONCE_QTY", "");
                item2.Add("DOSE_FORM", "");
                item2.Add("DOSE_UNT", "");
                item2.Add("MIXWATR_BAUP_TIME", "");
                item2.Add("PRES_NO", "");
                item2.Add("USED_FRQU_CODE", "");
                item2.Add("SPEC", "");
                item2.Add("PRAC_QTY", "");
                item2.Add("PRAC_QTY_UNT", "");
                item2.Add("USED_WAY_CODE", "");
                item2.Add("ORD_USED_DAYS", "");
                item2.Add("ORD_TOTAQTY", "");
                item2.Add("ORD_PRICE", "");
                item2.Add("ORD_MEMO", "");
                item2.Add("DISP_USED_LIMIT", "");
                item2.Add("DOCT_EXEC_TIME", "");
                item2.Add("ORDING_DR_HOSP_COST_NO", "");
                item2.Add("ORDING_EMPLID", "");
                item2.Add("ORDING_DR_NM", "");
                item2.Add("ORD_USED_DOC_EMPLID", "");
                item2.Add("ORD_USED_DOC_NM", "");
                item2.Add("ORD_VRFYER", "");
                item2.Add("ORD_VRFYER_NM", "");
                feedetailList.Add(item2);
            }

            /// <summary>
            /// Polls the payment order until isBreak is set, payment settles or an error occurs. Failures are stored
            /// in ex rather than thrown to the caller.
            /// </summary>
            internal async Task RunPaymentAsync()
            {
                try
                {
                    // Each pass rebuilds the request and clears the previous pass's result fields,
                    // so nothing from an earlier response carries over.
                    while (!isBreak)
                    {
                        fgm.Model.Text = global::StringTable.StringLookup.Lookup(452620);
                        data = new Dictionary<string, object>();
                        data[global::StringTable.StringLookup.Lookup(208380)] = payOrdId;
                        data[global::StringTable.StringLookup.Lookup(207264)] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode;
                        data[global::StringTable.StringLookup.Lookup(208400)] = payToken;
                        data[global::StringTable.StringLookup.Lookup(207378)] = ybPatient.IDNo;
                        data[global::StringTable.StringLookup.Lookup(207390)] = ybPatient.Name;
                        data[global::StringTable.StringLookup.Lookup(207410)] = ybPatient.IDType;
                        data[global::StringTable.StringLookup.Lookup(208250)] = "";
                        postData = new Dictionary<string, object>();
                        postData[global::StringTable.StringLookup.Lookup(191184)] = data;
                        ex = null;
                        result = null;
                        method = global::StringTable.StringLookup.Lookup(452650);
                        resultObj = null;
                        resultData = null;
                        // CallService returns its error instead of throwing it; rethrowing sends
                        // service and parsing failures through the same catch blocks below.
                        ex = CallService(Plug.context, method, global::StringTable.StringLookup.Lookup(452662), postData, ref result, "", false, "", false);
                        if (ex != null) { throw ex; }
                        // If the response has no object under the expected key, resultData is null
                        // and the next check turns this into an exception.
                        resultObj = JsonConvert.DeserializeObject<JObject>(result);
                        resultData = resultObj.Value<JObject>(global::StringTable.StringLookup.Lookup(191184));
                        if (resultData == null)
                        {
                            throw new Exception(global::StringTable.StringLookup.Lookup(452686));
                        }
                        ordStas = resultData.Value<string>(global::StringTable.StringLookup.Lookup(174954));
                        // A null or non-numeric status makes int.Parse throw, which the catch
                        // below stores in ex and which ends polling.
                        int status = int.Parse(ordStas);
                        // Below 6 the order is still in progress and polling continues. Above 6
                        // ends the loop with an error. Exactly 6 means settled, so polling ends
                        // and the dialog is closed.
                        if (status < 6)
                        {
                            fgm.Model.Text = global::StringTable.StringLookup.Lookup(452716) + ordStasMap[ordStas] + global::StringTable.StringLookup.Lookup(452752);
                        }
                        else if (status > 6)
                        {
                            // For example, status 3 updates the message, waits 800 ms and polls
                            // again, while status 7 throws with the mapped text and stops the
                            // loop.
                            throw new Exception(global::StringTable.StringLookup.Lookup(452774) + ordStasMap[ordStas]);
                        }
                        else
                        {
                            // Closing the dialog here with ex still null tells the caller that the
                            // payment settled.
                            dialog.ResultOk();
                            break;
                        }
                        // Fixed pause between status requests, so each pass takes 800 ms plus the
                        // service call time.
                        await Task.Delay(800);
                    }
                }
                catch (YBException ybEx)
                {
                    ex = ybEx;
                }
                catch (Exception exception)
                {
                    // Non-service exceptions, such as a parse failure or an unknown status key,
                    // are wrapped so callers only ever see a YBException in ex.
                    ex = new YBException(exception.Message, Plug.context);
                }
                // On failure the dialog is closed so the caller can read ex; when isBreak was
                // raised the loop ended by another path, so the dialog is not closed here.
                if (ex != null && !isBreak)
                {
                    dialog.ResultOk();
                }
            }
        }

        private sealed class BusinessDialogState
        {
            public string businessType;

            public string businessInfo;

            public RenneZa.Common.Fragments.FragmentDialogWindow dialog;

            /// <summary>
            /// A null item leaves businessType and businessInfo as they were but still closes the
            /// dialog; a non-null item must be a KeyValuePair&lt;string, string&gt; or the cast
            /// throws.
            /// </summary>
            internal void ApplyBusinessType(object item)
            {
                if (item != null)
                {
                    KeyValuePair<string, string> kvp = (KeyValuePair<string, string>)item;
                    businessType = kvp.Key;
                    businessInfo = kvp.Value;
                }
                dialog.ResultOk();
            }
        }

        private sealed class MedinsInfoContext
        {
            public GzOrgYbPlug Plug;

            public YBCommandParameter parameter;

            /// <summary>
            /// Queries institutions matching the view model's filter and stores the returned array
            /// in MEDINSINFO; errors are shown on the view model rather than thrown.
            /// </summary>
            internal void LoadMedinsInfo(EditGzOrgZhuanYuanBeiAnFgmVM vm)
            {
                try
                {
                    // At least one of name or code is required; the type alone is not accepted as
                    // a filter.
                    if (string.IsNullOrEmpty(vm.FIXMEDINS_NAME) && string.IsNullOrEmpty(vm.FIXMEDINS_CODE))
                    {
                        vm.ShowErrorMsg("定点医疗机构信息不可为空", RenneZa.Common.Constant.IconType.Error);
                        return;
                    }
                    Dictionary<string, object> input = new Dictionary<string, object>();
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    // The type is always sent, while name and code are added only when filled in,
                    // so empty filters are left out of the request.
                    data["FIXMEDINS_TYPE"] = vm.FIXMEDINS_TYPE;
                    if (!string.IsNullOrEmpty(vm.FIXMEDINS_NAME))
                        data["FIXMEDINS_NAME"] = vm.FIXMEDINS_NAME;
                    if (!string.IsNullOrEmpty(vm.FIXMEDINS_CODE))
                        data["FIXMEDINS_CODE"] = vm.FIXMEDINS_CODE;
                    input["data"] = data;

                    YBException ex = null;
                    string result = null;
                    string method = "2301";
                    ex = CallService(Plug.context, method, "医疗机构查询", input, ref result, "", false, "", false);
                    if (ex != null) { throw ex; }
                    // If the response lacks a data array, ret is null and the loop throws, which
                    // the catch below reports as a failure.
                    var ret = JsonConvert.DeserializeObject<JObject>(result).Value<JArray>("data");
                    foreach (var item in ret)
                    {
                        // Each row gets two extra display fields holding the value
                        // GetFieldValueByKey returns for its raw type and registration codes.
                        item["医疗机构类别"] = JToken.FromObject(GetFieldValueByKey("FIXMEDINS_TYPE", item.Value<string>("FIXMEDINS_TYPE")));
                        item["登记注册类型"] = JToken.FromObject(GetFieldValueByKey("REGISTER_TYPE", item.Value<string>("REGISTER_TYPE")));
                    }
                    vm.MEDINSINFO = ret;
                }
                catch (Exception ex)
                {
                    vm.ShowErrorMsg("获取医院代码失败，原因：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
                }
            }
        }

        private sealed partial class EditDialogContext
        {
            /// <summary>
            /// Holds the edit fragment together with the context whose LoadMedinsInfo fills that
            /// fragment's view model.
            /// </summary>
            public EditGzOrgZhuanYuanBeiAnFgm EditFragment;

            public MedinsInfoContext Context;
        }
    }
}
