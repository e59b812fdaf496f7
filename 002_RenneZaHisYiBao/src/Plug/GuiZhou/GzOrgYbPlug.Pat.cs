/*
 * Runs medical-insurance queries for the patient in a card-reading view model and stores each
 * result list back on that view model. Each loader takes the person number from vm.BASEINFO and
 * puts its parameters under a "data" key. It then calls CallService with "162" and its own
 * transaction code, throws any YBException that call returns, parses the JSON reply and maps or
 * filters the rows. LoadFeeDetails also has an XML route through CallServiceYD, chosen by
 * GetAreaType, which it turns into JObjects of the same shape. Every loader passes a YBException
 * through unchanged and stores any other exception on context before wrapping it in a new
 * YBException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using BribeFen;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFeeDetails(GzOrgReadCardFgmVM vm)
        {
            try
            {
                // With no selected patient only a warning is shown, and vm.FEEDETAIL keeps
                // whatever it held before.
                if (vm.SelectedPatient == null)
                {
                    vm.ShowErrorMsg("当前无任何当前病人", IconType.Warning);
                    return;
                }
                // Area types 0 and 3 use the JSON service 310301, and every other value falls to
                // the XML request below.
                var types = GetAreaType(vm.SelectedPatient.CenterCode);
                if (types == 0 || types == 3)
                {
                    var param2 = new Dictionary<string, string>();
                    param2["psn_no"] = vm.BASEINFO.Value<string>("psn_no");
                    var par = new Dictionary<string, object>();
                    par["data"] = param2;
                    YBException ex = null;
                    string data = null;
                    ex = CallService(context, "162", "310301", par, ref data, "");
                    if (ex != null)
                        throw ex;
                    var reply = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(data);
                    // JToken.Value returns null for a missing key, so a reply without "feedetail"
                    // leaves vm.FEEDETAIL null.
                    vm.FEEDETAIL = reply.Value<JArray>("feedetail");
                }
                else
                {
                    // The request declares GB18030 and sends the person number and the patient's
                    // center code as the statistical-area field, with the query method SP.
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("<?xml version=\"1.0\" encoding=\"GB18030\" ?>");
                    sb.AppendLine("<root>");
                    sb.AppendLine("<data>");
                    sb.Append("<PSN_NO>").Append(vm.BASEINFO.Value<string>("psn_no")).AppendLine("</PSN_NO>");//个人编号
                    sb.Append("<AAB301>").Append(vm.SelectedPatient.CenterCode).AppendLine("</AAB301>");//统筹区
                    sb.AppendLine("</data>");
                    sb.AppendLine("<METHOD>SP</METHOD>");//查询方式
                    sb.AppendLine("</root>");
                    string rslt = "";
                    var ex = CallServiceYD(context, "544", "S455", sb.ToString(), ref rslt, vm.SelectedPatient.CenterCode, false);
                    if (ex != null)
                        throw ex;
                    var xml = XElement.Parse(rslt);
                    JArray itemList = new JArray();
                    // The null-conditional fallbacks turn a missing ROW_LIST or FEEDETAIL element
                    // into an empty sequence. The nested loops flatten the fee rows of every
                    // ROW_LIST child into one array, so two rows holding 3 and 1 fees give 4
                    // entries.
                    foreach (var item in xml.Element("ROW_LIST")?.Elements() ?? Enumerable.Empty<XElement>())
                    {
                        foreach (var feeRow in item.Element("FEEDETAIL")?.Elements() ?? Enumerable.Empty<XElement>())
                        {
                            // Lower-case keys match the field names of the JSON route, so later
                            // code reads vm.FEEDETAIL the same way on either route. Each
                            // GetXElementValue call gets "" as its third argument, and
                            // dscg_dise_lv is always empty on this route.
                            var feeDetail = new JObject();
                            feeDetail["feedetl_sn"] = GetXElementValue(feeRow, "FEEDETL_SN", "");//处方明细流水号
                            feeDetail["rxno"] = GetXElementValue(feeRow, "RXNO", "");//处方号
                            feeDetail["med_chrgitm"] = GetXElementValue(feeRow, "MED_CHRGITM", "");//医疗收费项目代码
                            feeDetail["chrgitm_lv"] = GetXElementValue(feeRow, "CHRGITM_LV", "");//收费项目等级
                            feeDetail["dscg_dise_lv"] = "";//出院中途病种等级
                            itemList.Add(feeDetail);
                        }
                    }
                    vm.FEEDETAIL = itemList;
                }
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is stored on context before wrapping, because the new
                // YBException keeps only its message text.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadTreatmentInfo(GzOrgReadCardFgmVM vm)
        {
            try
            {
                // Same guard as in LoadFeeDetails, so vm.TRTINFO is left untouched when no patient
                // is selected.
                if (vm.SelectedPatient == null)
                {
                    vm.ShowErrorMsg("当前无任何当前病人", IconType.Warning);
                    return;
                }

                var param1 = new Dictionary<string, object>();
                param1["psn_no"] = vm.BASEINFO.Value<string>("psn_no");
                // The insurance type comes from the selected patient, and mdtrt_cert_no is filled
                // with the hospital's insurance code, not a certificate read from the card.
                param1["insutype"] = vm.SelectedPatient.InsureType;
                param1["mdtrt_cert_no"] = RenneZa.His.Common.His.his.YBHospitalCode;
                param1["med_type"] = vm.MED_TYPE;
                // Without BEGNTIME the start falls back to the current time. Start and end then
                // both describe "now", though each is formatted in its own call and they can
                // differ by a second.
                param1["begndate"] = vm.BEGNTIME == null ? DateTime.Now.ToString(DateTimeFormat) : vm.BEGNTIME.Value.ToString(DateTimeFormat);
                param1["enddate"] = DateTime.Now.ToString(DateTimeFormat);
                // The remaining filters are sent as empty strings, not left out of the request.
                param1["caty"] = "";
                param1["matn_opsp_type"] = "";
                param1["mdtrt_type"] = "";
                param1["inhosp"] = "";
                param1["otp_int_pay_mnsc"] = "";
                param1["dise_codg"] = "";

                var par = new Dictionary<string, object>();
                par["data"] = param1;

                YBException ex = null;
                string data = null;
                // This call passes the patient's center code, where the JSON call in
                // LoadFeeDetails passes "".
                ex = CallService(context, "162", "130301", par, ref data, vm.SelectedPatient.CenterCode);
                if (ex != null)
                    throw ex;
                var result = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(data);
                var trt_info = result.Value<JArray>("data");
                var rst = new List<object>();
                // A reply without a "data" array makes this loop fail. The generic catch below
                // then reports that failure as a YBException.
                foreach (var itm in trt_info)
                {
                    string psn_no = itm.Value<string>("psn_no");
                    // Reply keys are read with mixed case exactly as written. Only MED_TYPE,
                    // DISE_CODE and DATA_RGN are translated through GetFieldValueByKey, and the
                    // other values are copied as returned.
                    string med_type = itm.Value<string>("MED_TYPE");
                    string dise_code = itm.Value<string>("DISE_CODE");
                    string data_rgn = itm.Value<string>("DATA_RGN");
                    string begndate = itm.Value<string>("begndate");
                    string enddate = itm.Value<string>("enddate");
                    string data_rgn2 = itm.Value<string>("data_rgn2");
                    // An ExpandoObject is used so each row exposes its keys as dynamic members for
                    // binding.
                    IDictionary<string, object> treatment = new ExpandoObject();
                    treatment["psn_no"] = psn_no;
                    treatment["MED_TYPE"] = GetFieldValueByKey("MED_TYPE", med_type);
                    treatment["DISE_CODE"] = GetFieldValueByKey("DISE_CODE", dise_code);
                    treatment["DATA_RGN"] = GetFieldValueByKey("DATA_RGN", data_rgn);
                    treatment["begndate"] = begndate;
                    treatment["enddate"] = enddate;
                    treatment["data_rgn2"] = data_rgn2;
                    rst.Add(treatment);
                }
                vm.TRTINFO = rst;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadCumulativeInfo(GzOrgReadCardFgmVM vm)
        {
            try
            {
                var param2 = new Dictionary<string, string>();
                param2["psn_no"] = vm.BASEINFO.Value<string>("psn_no");
                // data_type is sent empty.
                param2["data_type"] = "";
                var par = new Dictionary<string, object>();
                par["data"] = param2;
                YBException ex = null;
                string data = null;
                ex = CallService(context, "162", "590301", par, ref data, vm.SelectedPatient.CenterCode);
                if (ex != null)
                    throw ex;
                var result = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(data);
                var cumInfo = result.Value<JArray>("data");
                var extDict = GzOrgDict.GetDict("EXT");
                // The null fallback lets a reply without "data" skip this loop, and ParseJsonArray
                // then receives null.
                foreach (var json in cumInfo ?? new JArray())
                {
                    // medListCode is filled from the insutype code translated by
                    // GetFieldValueByKey, not from a list code.
                    json["medListCode"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("insutype", json.Value<string>("insutype")));
                    var exts = json.Value<string>("EXT");
                    // exts2 takes the EXT dictionary text when the code is found, and the raw code
                    // otherwise. For example, a code missing from the dictionary stays as it is,
                    // and a null EXT stays null.
                    json["exts2"] = exts != null && extDict.TryGetValue(exts, out string res) ? Newtonsoft.Json.Linq.JToken.FromObject(res) : exts;
                }
                var cumList = DynamicUtil.ParseJsonArray(cumInfo);
                // When a month (CUM_YM) is set, only rows whose MED_TYPE is exactly the string
                // "21" are kept. The filter runs after the enrichment above.
                if (vm.CUM_YM.HasValue && cumList != null && cumList.Count > 0)
                {
                    cumList = cumList.Where(d => d.MED_TYPE == "21").ToList();
                }
                // A null list becomes an empty one, and any other list is sorted ascending by
                // ID_REL.
                if (cumList == null)
                    vm.CUMINFO = new List<object>();
                else
                    vm.CUMINFO = new List<object>(cumList.OrderBy(d => d.ID_REL));
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFeeDetails5205(GzOrgReadCardFgmVM vm)
        {
            try
            {
                // Unset start or end times are sent as null values, not as empty strings.
                var param2 = new Dictionary<string, string>
                {
                    ["psn_no"] = vm.BASEINFO.Value<string>("psn_no"),
                    ["begndate"] = vm.BEGNTIME_5205 == null ? null : vm.BEGNTIME_5205.Value.ToString(DateTimeFormat),
                    ["enddate"] = vm.ENDTIME_5205 == null ? null : vm.ENDTIME_5205.Value.ToString(DateTimeFormat),
                };
                var par = new Dictionary<string, object>();
                par["data"] = param2;
                YBException ex = null;
                string data = null;
                ex = CallService(context, "162", "510101", par, ref data, vm.SelectedPatient.CenterCode);
                if (ex != null)
                    throw ex;
                var rst = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(data);
                var feedetail5205 = DynamicUtil.ParseJsonArray(rst.Value<JArray>("feedetail"));
                // Each row gets fee_Item_Lv, the charge-item level code translated through the
                // CHRGITM_LV dictionary.
                feedetail5205?.ForEach(r =>
                {
                    // The cast to object is needed because extension methods such as ToStr cannot
                    // be called on a dynamic value.
                    r.fee_Item_Lv = GetFieldValueByKey("CHRGITM_LV", ((object)r.chrgitm_lv).ToStr());
                });
                // A missing or null feedetail array leaves the view model with an empty list, not
                // null.
                vm.FEEDETAIL5205 = feedetail5205 ?? new List<object>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFixedMedicalInfo(GzOrgReadCardFgmVM vm)
        {
            try
            {
                var param2 = new Dictionary<string, string>();
                param2["psn_no"] = vm.BASEINFO.Value<string>("psn_no");
                // The query's med_type filter is taken from BIZ_APPY_TYPE, the business
                // application type chosen in the view.
                param2["med_type"] = vm.BIZ_APPY_TYPE;
                var par = new Dictionary<string, object>();
                par["data"] = param2;
                YBException ex = null;
                string data = null;
                ex = CallService(context, "162", "130101", par, ref data, vm.SelectedPatient.CenterCode);
                if (ex != null)
                    throw ex;
                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(data);
                var psnFixmedins = result.Value<JArray>("data");
                var psnFixmedinsList = DynamicUtil.ParseJsonArray(psnFixmedins);
                psnFixmedinsList?.ForEach(r =>
                {
                    // SELSEeng is copied into DUTYSE on every row, so the view can read that value
                    // under the DUTYSE name.
                    r.DUTYSE = r.SELSEeng;
                });
                vm.PSNFIXMEDIN = psnFixmedinsList ?? new List<object>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadData5303(GzOrgReadCardFgmVM vm)
        {
            try
            {
                // Same date handling as LoadFeeDetails5205, but with the 5303 start and end times.
                var param2 = new Dictionary<string, string>
                {
                    ["psn_no"] = vm.BASEINFO.Value<string>("psn_no"),
                    ["begndate"] = vm.BEGNTIME_5303 == null ? null : vm.BEGNTIME_5303.Value.ToString(DateTimeFormat),
                    ["enddate"] = vm.ENDTIME_5303 == null ? null : vm.ENDTIME_5303.Value.ToString(DateTimeFormat),
                };
                var par = new Dictionary<string, object>();
                par["data"] = param2;
                YBException ex = null;
                string data = null;
                ex = CallService(context, "162", "230101", par, ref data, vm.SelectedPatient.CenterCode);
                if (ex != null)
                    throw ex;
                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(data);
                var data1 = result.Value<JArray>("data");
                // The rows are stored as parsed, with no mapping, and a missing array becomes an
                // empty list.
                vm.DATA5303 = DynamicUtil.ParseJsonArray(data1) ?? new List<object>();
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
