/*
 * Queries the provincial insurance service for report and patient data and turns the replies into
 * rows or dialogs for the HIS screens. Each operation builds a request dictionary, wraps it under
 * a top-level key ("CPDATA" or "PARAMS") and passes it to CallService with a service name and
 * method name. A non-null exception from CallService is rethrown, and the JSON text it fills in is
 * parsed with Newtonsoft. The two command handlers show a modal dialog and always report back
 * through parameter.Callback, with failures wrapped as YBException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// Returns one dynamic row per element of the reply's CPDATA array, together with the
        /// column labels to display, or null when infcode is not "0".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBUniversalQueryResult GetMonthlyReport(IDictionary<string, object> dictParm)
        {
            // Each entry maps a reply field to its display label and yields one column in every
            // row.
            var fieldNameMap = new Dictionary<string, string> () {
                { "year" ,"年月份" },
                { "sfskza" ,"是否使用康复专业服务机构项目" },
                { "ylfwczjdrs" ,"医疗服务操作监督人数" },
                { "ylfwczjdfy" ,"医疗服务操作监督费用" },
                { "ylfwczjdfgf" ,"医疗服务操作监督费用－风干费" },
                { "ipdrs" ,"智能审核应拒付费用" },
                { "ipdfy" ,"智能审核应拒付费用－费用" },
                { "ipdfgf" ,"智能审核应拒付费用－风干费" },
                { "jpgrs" ,"精品高值医疗服务人数" },
                { "sqjpgfy" ,"精品高值医疗服务费用" },
                { "sqjpgfgf" ,"精品高值医疗服务费用－风干费" },
                { "sqgfwylbzwf" ,"国家医疗服务项目外费用" },
                { "sqgfwylbzfgf" ,"国家医疗服务项目外费用－风干费" },
                { "sqsjybzqwf" ,"省级医疗服务项目外费用" },
                { "sqsjybzqfgf" ,"省级医疗服务项目外费用－风干费" },
                { "zlhhzylyyjfy" ,"住院发生理由有异议费用" },
                { "zlhhzylyyjfgf" ,"住院发生理由有异议费用－风干费" },
                { "ghdjxsbzrs" ,"挂号等级限制应报未报人数" }, { "ghdjxsbzfy" ,"挂号等级限制应报未报费用" },
                { "ghdjxsbzfgf" ,"挂号等级限制应报未报费用－风干费" }, { "gyytbzmlfy" ,"供应商药品不在目录费用" }, { "gyytbzmlfgf" ,"供应商药品不在目录费用－风干费" },
                { "ycyqtyxhpxmrs" ,"溢出药物、材料、诊疗项目人数" },
                { "ycyqtyxhpxmfy" ,"溢出药物、材料、诊疗项目费用" },
                { "ycyqtyxhpxmfgf" ,"溢出药物、材料、诊疗项目－风干费" },
            };

            // Shared across all rows: each row writes the same keys again, so it ends as the label
            // set for the whole result.
            var showFieldNames = new Dictionary<string, string>();

            var parm = new List<object>();
            var cp = new Dictionary<string, object>();
            // The caller must supply year, month and query_base_type; with a Dictionary argument,
            // a missing key throws KeyNotFoundException before any service call.
            cp["year"] = dictParm["year"];
            cp["month"] = dictParm["month"];
            // The organisation code is taken from the running HIS instance, not from the caller.
            cp["orgcode"] = RenneZa.His.Common.His.his.PointOrgCode;
            cp["query_base_type"] = dictParm["query_base_type"];
            var parmWraper = new Dictionary<string, object>();
            parmWraper["CPDATA"] = cp;


            YBException exception = null;
            string output = null;
            string serviceName = "ms_rpt_ipd_province_fg_div";
            // CallService returns its failure instead of throwing and fills output through the ref
            // argument, so the null check below is the only error path.
            exception = CallService(context, serviceName, "query_monthly_report", parmWraper, ref output);
            if (exception != null)
            {
                throw exception;
            }

            var jobj = JsonConvert.DeserializeObject<JObject>(output);
            // Any infcode other than "0", including a missing one, gives null rather than an
            // exception, so callers must handle a null result.
            if (!string.Equals(jobj.Value<string>("infcode"), "0"))
            {
                return null;
            }

            var outputList = jobj.Value<JArray>("CPDATA");
            for (int i = 0; i < outputList.Count; ++i)
            {
                var json = (JObject)outputList[i];
                // The ExpandoObject is written through its IDictionary view so that columns can be
                // added by string key at run time.
                var expObj = new System.Dynamic.ExpandoObject();
                IDictionary<string, object> dictObj = expObj;
                foreach (var fieldName in fieldNameMap)
                {
                    // Lookup always uses the reply's own field name, even when the stored key is
                    // renamed just below; a missing field yields null.
                    var value = json.Value<string>(fieldName.Key);
                    var key = fieldName.Key;
                    // Two keys are stored under different names: the "year" value goes under its
                    // Chinese label, and "sfskza" is stored as "sfskzy" so that FieldValueMap is
                    // looked up with that name.
                    if (string.Equals(key, "year"))
                    {
                        key = "年月份";
                    }
                    if (string.Equals(key, "sfskza"))
                    {
                        key = "sfskzy";
                    }
                    dictObj[key] = value;

                    // For coded fields the raw code stays under the key and the decoded text goes
                    // under key + "_name", and only the "_name" column is listed for display; for
                    // example, if FieldValueMap["sfskzy"] maps "1" to a text, the row holds sfskzy
                    // = "1" and sfskzy_name = that text.
                    if (FieldValueMap.ContainsKey(key))
                    {
                        // A null value or a code missing from the map falls through, so the raw
                        // value (or null) becomes the display text.
                        if (value != null && FieldValueMap[key].ContainsKey(value.ToString()))
                        {
                            value = FieldValueMap[key][value.ToString()];
                        }
                        else
                        {
                            value = value?.ToString();
                        }
                        dictObj[key + "_name"] = value;
                        showFieldNames[key + "_name"] = fieldName.Value;
                    }
                    else
                    {
                        showFieldNames[key] = fieldName.Value;
                    }
                }

                parm.Add(dictObj);
            }


            // ShowFields tells the viewer which row keys to show and under which labels; DataList
            // carries the rows themselves.
            return new YBUniversalQueryResult { ShowFields = showFieldNames, DataList = parm };
        }
        /// <summary>
        /// Requires name, birth and zjh in dictParm. The reply is not checked for infcode; its
        /// CPDATA array is mapped straight onto YbHistoryMedication objects, and the result is null
        /// when CPDATA is absent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YbHistoryMedication> HistoryMedicationQuery(IDictionary<string, object> dictParm)
        {
            Dictionary<string, object> input = new Dictionary<string, object>();
            input["name"] = dictParm["name"];
            input["birth"] = dictParm["birth"];
            input["zjh"] = dictParm["zjh"];

            var inputData = new Dictionary<string, object>();
            // This service takes its input under "PARAMS", unlike the "CPDATA" wrapper the other
            // calls here use.
            inputData["PARAMS"] = input;

            YBException exception = null;
            string output = null;
            string serviceName = "ms_rpt_ipd_admdirqueryp_pro";
            exception = CallService(context, serviceName, "history_medication_query", inputData, ref output);
            if (exception != null)
            {
                throw exception;
            }

            var jobj = JsonConvert.DeserializeObject<JObject>(output);

            var list = jobj["CPDATA"]?.ToObject<List<YbHistoryMedication>>();
            return list;

        }

        /// <summary>
        /// Opens the edit dialog for a ZhuanYuanBeiAn record. Data that is not an ExpandoObject
        /// leaves data null, which reaches the general catch and is reported through the callback
        /// with IsOk false. The hospital-query and upload events are bound to context objects that
        /// hold this plug and the original parameter, so the work they do can reach both.
        /// ShowDialog blocks, so the callback runs only after the window closes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEditZhuanYuanBeiAn(RenneZa.His.YiBao.Service.YBCommandParameter parameter)
        {
            dynamic data = null;
            var cp = parameter.Data as System.Dynamic.ExpandoObject;
            if (cp != null)
            {
                data = cp;
            }


            RenneZa.His.YiBao.Service.YBCallbackObject callbackObject = new RenneZa.His.YiBao.Service.YBCallbackObject();
            callbackObject.IsOk = true;
            try
            {
                if (data == null)
                {
                    throw new Exception("data must not be a null in the parameter");
                }

                var fgm = new RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments.EditGzOrgZhuanYuanBeiAnFgm();
                fgm.Model.OnQueryHospitalEvent += new MedinsInfoContext { Plug = this, parameter = parameter }.LoadMedinsInfo;

                fgm.Model.OnUploadEvent += new EditDialogContext { EditFragment = fgm, Context = new MedinsInfoContext { Plug = this, parameter = parameter } }.BuildAndNotify;

                //设置通用字段的值
                fgm.Model.Init(null, data);

                var win = new RenneZa.Common.Fragments.FragmentDialogWindow(fgm);
                win.ShowDialog();
            }
            catch (YBException ex)
            {
                // A YBException is passed on unchanged; Source is not set on this path.
                callbackObject.Event = RenneZa.His.YiBao.Service.YBCallbackEvent.EndCommand;
                callbackObject.Exception = ex;
                callbackObject.IsOk = false;
            }
            catch (Exception ex)
            {
                // Other exceptions are recorded on context and wrapped in a YBException that
                // carries only the message, with this plug as Source.
                context.Exception = ex;
                callbackObject.Event = RenneZa.His.YiBao.Service.YBCallbackEvent.EndCommand;
                callbackObject.Exception = new RenneZa.His.YiBao.Exceptions.YBException(ex.Message, context);
                callbackObject.IsOk = false;
                callbackObject.Source = this;
            }
            finally
            {
                // Runs on success and failure alike, so the caller gets exactly one callback; a
                // null Callback is skipped.
                parameter.Callback?.Invoke(callbackObject);
            }
        }
        /// <summary>
        /// Shows the special-disease filings for an inpatient in a read-only dialog. parameter.Data
        /// must be a YBZhuYuanPatient; any other type ends as a failed callback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnQuerySpecialFlag(RenneZa.His.YiBao.Service.YBCommandParameter parameter)
        {
            RenneZa.His.YiBao.Model.YBZhuYuanPatient patient = null;
            var cp = parameter.Data as RenneZa.His.YiBao.Model.YBZhuYuanPatient;
            if (cp != null)
            {
                patient = cp;
            }


            RenneZa.His.YiBao.Service.YBCallbackObject callbackObject = new RenneZa.His.YiBao.Service.YBCallbackObject();
            callbackObject.IsOk = true;
            try
            {
                if (patient == null)
                {
                    throw new Exception("patient must not be a null in the parameter");
                }

                Dictionary<string, object> parmWarp = new Dictionary<string, object>();
                var dictParm = new Dictionary<string, object>();
                // Asks for page 0 with up to 999 rows. Only ybid carries a value; every other
                // filter is sent as an empty string.
                dictParm["page"] = 0;
                dictParm["rows"] = 999;
                dictParm["name"] = "";
                dictParm["ybid"] = patient.YiBaoId;
                dictParm["pk_card"] = "";
                dictParm["is_pay"] = "";
                dictParm["start_date"] = "";
                dictParm["end_date"] = "";
                dictParm["grant_emp"] = "";
                dictParm["grant_infcode"] = "";
                dictParm["grant_msg_text"] = "";
                dictParm["is_grant"] = "";
                dictParm["is_over"] = "";

                parmWarp["CPDATA"] = dictParm;

                string serviceName = "zz_query_special_flag";
                YBException exception = null;
                string output = null;
                exception = CallService(context, serviceName, "query_special_flag", parmWarp, ref output);
                if (exception != null)
                {
                    throw exception;
                }

                var jobj = JsonConvert.DeserializeObject<JObject>(output);
                // Unlike GetMonthlyReport, this reply is not checked for infcode before CPDATA is
                // read.
                var cpdata = jobj.Value<JArray>("CPDATA");



                List<List<RenneZa.His.YiBao.Model.YBProperty>> list = new List<List<RenneZa.His.YiBao.Model.YBProperty>>();
                // Each element of the array becomes one property list, and each of its fields is
                // added with its value read as a string, in the order the JSON gives them.
                foreach (JObject json in cpdata)
                {
                    var group = new RenneZa.His.YiBao.Model.YBPropertyGroup<RenneZa.His.YiBao.Model.YBProperty>();
                    group.Id = "CPDATA";
                    group.Name = "特病备案";
                    foreach (var pair in json)
                    {
                        AddGroupProperty(group, pair.Key, pair.Value.Value<string>());
                    }

                    list.Add(group.Properties);
                }

               // All the property lists are shown as one group titled "特病备案" in a modal window.
               var fgm = new RenneZa.His.YiBao.Fragments.YBInfoShowFgm2();
                fgm.Model.Title = "query_special_flag";
                var yb = fgm.Model.BuildPropertiesGroupShowInfo("特病备案", list);
                fgm.Model.ShowPropertiesGroup = new List<RenneZa.His.YiBao.Model.YBPropertyGroupShowInfo> { yb };
                var win = new RenneZa.Common.Fragments.FragmentDialogWindow(fgm);
                win.ShowDialog();
            }
            catch (YBException ex)
            {
                callbackObject.Event = RenneZa.His.YiBao.Service.YBCallbackEvent.EndCommand;
                callbackObject.Exception = ex;
                callbackObject.IsOk = false;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                callbackObject.Event = RenneZa.His.YiBao.Service.YBCallbackEvent.EndCommand;
                callbackObject.Exception = new RenneZa.His.YiBao.Exceptions.YBException(ex.Message, context);
                callbackObject.IsOk = false;
                callbackObject.Source = this;
            }
            finally
            {
                parameter.Callback?.Invoke(callbackObject);
            }
        }
    }
}
