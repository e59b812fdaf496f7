/*
 * Sends chronic disease registration, cancellation and query requests, plus settlement-sheet
 * lookups, to the "ws2" medical insurance service through the base plug's CallService, and prints
 * settlement sheets from the replies. Each method builds a string-keyed input dictionary, wraps it
 * under "input", calls CallService with a service method name, throws any YBException it returns,
 * and otherwise parses the JSON text left in rs. The three chronic disease methods store any other
 * exception on context and wrap it in a YBException. The two print methods let such exceptions
 * pass through. Both print methods fill one report dictionary from the settlement reply and hand
 * it to ReportHelper.Print.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// 慢特病费用登记
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Dictionary<string, object> ChronicDiseaseRec(IDictionary<string, object> data)
        {
            // Copies caller values into the request under the service field names. These lookups
            // sit before the try block, so a missing key or null value among the unguarded ones
            // reaches the caller as a KeyNotFoundException or NullReferenceException, not a
            // YBException. Only 特定项目代码, 就诊类型 and 最高支付年月 turn null into an empty string.
            var p = new Dictionary<string, string>();
            p["psn_no"] = data["补偿结果表编号"].ToString();
            p["fixmedins_fee_serial"] = data["医院费用记录表编号"].ToString();
            p["fixmedins_code"] = data["住院号"].ToString();
            p["fixmedins_name"] = data["预结类型"].ToString();
            p["ca"] = data["特定项目代码"] == null ? "" : data["特定项目代码"].ToString();
            p["visit_type"] = data["就诊类型"] == null ? "" : data["就诊类型"].ToString();
            p["chk_crter_corp_no"] = data["交易类型"].ToString();
            p["divide_fee_serial"] = data["增删改标志"].ToString();
            p["handler_pers_no"] = data["经办人编号"].ToString();
            // Dates are parsed by DateTimeUtil and written with the base class DateFormat pattern.
            p["divide_stas_crte_time"] = DateTimeUtil.GetDateTime(data["补偿结算创建时间"]).ToString(DateFormat);
            p["fixmedins_no"] = data["医疗机构编号"].ToString();
            p["med_type"] = data["医疗类别"].ToString();
            p["start_time"] = DateTimeUtil.GetDateTime(data["出生日期"]).ToString(DateFormat);
            p["end_time"] = data["最高支付年月"] == null ? "" : DateTimeUtil.GetDateTime(data["最高支付年月"]).ToString(DateFormat);
            try
            {
                var param = new Dictionary<string, object>();
                param["input"] = p;
                RenneZa.His.YiBao.Exceptions.YBException ex = null;
                string rs = null;
                var method = "慢病测试服务接口";
                // The trade type from the input is the last CallService argument. CallService
                // returns a failure as a value instead of throwing, so it is rethrown just below;
                // on success rs holds the reply JSON.
                ex = CallService(context, "ws2", method, param, ref rs, data["交易类型"].ToString());
                if (ex != null)
                {
                    throw ex;
                }
                // Only ext_para_inf.pdf_url is read from the reply. If ext_para_inf is absent, bj
                // is null and the next line throws, which the general catch turns into a
                // YBException.
                var j = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(rs);
                var bj = j.Value<JObject>("ext_para_inf");
                var url = bj.Value<string>("pdf_url");
                return new Dictionary<string, object> { { "url", url } };
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                // YBExceptions from CallService go out unchanged, so the handler below only sees
                // other failures.
                throw;
            }
            catch (Exception e)
            {
                // The original exception is kept on context before wrapping, since the new
                // YBException carries only its message.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// 慢特病登记撤销
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ChronicDiseaseRecUndo(IDictionary<string, object> data)
        {
            try
            {
                // Unlike registration, all input reads are inside the try, so a missing key also
                // reaches the caller as a YBException.
                var p = new Dictionary<string, string>();
                p["pdf_url"] = data["undo_url"].ToString();
                p["psn_no"] = data["人员编号"].ToString();
                p["undo_key"] = data["undo_value"].ToString();

                var method = "visit_undo";
                var param = new Dictionary<string, object>();
                param["input"] = p;
                RenneZa.His.YiBao.Exceptions.YBException ex = null;
                string rs = null;
                var fixId = data["医院费用记录表编号"].ToString();
                // Here the hospital fee record number is the last CallService argument. Success is
                // reported as true and the reply body is not read.
                ex = CallService(context, "ws2", method, param, ref rs, fixId);
                if (ex != null)
                {
                    throw ex;
                }
                return true;
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// 慢特病基本信息查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBChronicDisease> ChronicDiseaseRecQuery(IDictionary<string, object> data)
        {
            try
            {
                var p = new Dictionary<string, string>();
                p["psn_no"] = data["人员编号"].ToString();
                var method = "inpinfo_ordernly_query";
                var param = new Dictionary<string, object>();
                param["input"] = p;
                RenneZa.His.YiBao.Exceptions.YBException ex = null;
                string rs = null;
                // Called without the trailing argument that the other two chronic disease methods
                // pass.
                ex = CallService(context, "ws2", method, param, ref rs);
                if (ex != null)
                {
                    throw ex;
                }
                var j = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(rs);
                var fixmedins_info = j["fixmedins_info"].Value<JArray>();
                var list = new List<YBChronicDisease>();
                foreach (var jToken in fixmedins_info)
                {
                    var yBChronicDisease = new YBChronicDisease
                    {
                        Code = jToken.Value<string>("fixmedins_code"),
                        Name = jToken.Value<string>("fixmedins_name"),
                        Begndate = jToken.Value<DateTime>("start_time"),
                        Enddate = jToken.Value<DateTime?>("end_time"),
                    };
                    list.Add(yBChronicDisease);
                }
                return list;
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        #region 打印结算单

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintJieSuanDan(RenneZa.His.YiBao.Model.YBMenZhenPatient patient)
        {
            // InitBuss runs with the patient's area type before the request is built.
            InitBuss(patient.AreaType);
            var dic = new Dictionary<string, object>();
            // The settlement id is stored under this key before the reply fields are merged, so a
            // reply field of the same name would replace it.
            dic["EmrRenneZa.Emr.ModelctCode"] = patient.YBJieSuanId;
            var c = new Dictionary<string, object>();
            c["psn_no"] = patient.GeRenCode;
            c["fixmedins_no"] = patient.YiBaoDjId;
            c["setl_id"] = patient.YBJieSuanId;
            var method = "jss_sp_seldet";
            var param = new Dictionary<string, object>();
            param["input"] = c;
            RenneZa.His.YiBao.Exceptions.YBException ex = null;
            string rs = null;
            // The reply is read for setlinfo, the settlement summary, and feedetail, the fee
            // lines. Nothing in this method catches exceptions, so CallService failures and JSON
            // errors reach the caller unwrapped.
            ex = CallService(context, "ws2", method, param, ref rs);
            if (ex != null)
            {
                throw ex;
            }
            var j = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(rs);
            var s = j["setlinfo"].Value<JObject>();
            // A null settlement object stops printing with a YBException before any field is
            // copied.
            if (s == null)
            {
                throw new YBException("医保id为空", context);
            }
            // Each setlinfo property is copied into the report dictionary. A non-blank value is
            // replaced by its display text when FieldValueMap has entries for both the field name
            // and that exact value; otherwise the raw value is kept, as are blank values. For
            // example, if FieldValueMap["x"] maps "1" to "A", a reply x of "1" is stored as "A"
            // and "2" stays "2".
            foreach (var p in s)
            {
                var key = p.Key;
                var value = p.Value.Value<string>();

                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (FieldValueMap.ContainsKey(key))
                    {
                        if (FieldValueMap[key].ContainsKey(value))
                        {
                            value = FieldValueMap[key][value];
                        }
                    }
                }
                dic[key] = value;
            }
            // Collects distinct med_chrg_bilg_sn values in first-seen order and joins them with
            // commas, so bill numbers A, B, A give "A,B".
            var feedetail = j["feedetail"].Value<JArray>();
            var list = new List<string>();
            foreach (var jt in feedetail)
            {
                if (!list.Contains(jt.Value<string>("med_chrg_bilg_sn")))
                {
                    list.Add(jt.Value<string>("med_chrg_bilg_sn"));
                }
            }
            var pagetotal = string.Join(",", list);
            dic["PAGETOTAL"] = pagetotal;
            // The outpatient sheet always uses 1 here, where the inpatient sheet puts the result
            // of BuildRuYuanDays.
            dic["ORDERCHEQUENO"] = 1;
            // Reads chk_crter_corp_no after the mapping loop, so it may already hold mapped
            // display text. The indexer throws if setlinfo had no such field, and a null value is
            // passed on as an empty string.
            dic["INSUPLCADMDVSNAME"] = GetInsuplcAdmdvsName(dic["chk_crter_corp_no"]?.ToString() ?? "");
            ReportHelper.Print("贵州省医疗保险病人门诊收费票据", dic);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintZhuYuanJieSuanDan(RenneZa.His.YiBao.Model.YBZhuYuanPatient patient)
        {
            // Follows the same steps as PrintJieSuanDan with the inpatient ids. Here InitBuss is
            // not called, and ORDERCHEQUENO comes from the stay dates.
            var dic = new Dictionary<string, object>();
            dic["EmrRenneZa.Emr.ModelctCode"] = patient.YBJieSuanId;
            var c = new Dictionary<string, object>();
            c["psn_no"] = patient.YiBaoPatientId;
            c["fixmedins_no"] = patient.YiBaoId;
            c["setl_id"] = patient.YBJieSuanId;
            var method = "jss_sp_seldet";
            var param = new Dictionary<string, object>();
            param["input"] = c;
            YBException ex = null;
            string rs = null;
            ex = CallService(context, "ws2", method, param, ref rs);
            if (ex != null)
            {
                throw ex;
            }
            var j = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(rs);
            var s = j["setlinfo"].Value<JObject>();
            foreach (var p in s)
            {
                var key = p.Key;
                var value = p.Value.Value<string>();

                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (FieldValueMap.ContainsKey(key))
                    {
                        if (FieldValueMap[key].ContainsKey(value))
                        {
                            value = FieldValueMap[key][value];
                        }
                    }
                }
                dic[key] = value;
            }
            var feedetail = j["feedetail"].Value<JArray>();
            var list = new List<string>();
            foreach (var jt in feedetail)
            {
                if (!list.Contains(jt.Value<string>("med_chrg_bilg_sn")))
                {
                    list.Add(jt.Value<string>("med_chrg_bilg_sn"));
                }
            }
            var pagetotal = string.Join(",", list);
            dic["PAGETOTAL"] = pagetotal;
            // Admission time is parsed by DateTimeUtil and passed with the discharge date to
            // HisUtils.BuildRuYuanDays, whose result becomes ORDERCHEQUENO.
            dic["ORDERCHEQUENO"] = HisUtils.BuildRuYuanDays(DateTimeUtil.GetDateTime(patient.RuYuanDateTime), patient.ChuYuanDate);
            dic["INSUPLCADMDVSNAME"] = GetInsuplcAdmdvsName(dic["chk_crter_corp_no"]?.ToString() ?? "");

            // Prints the inpatient itemized settlement report from the same dictionary layout as
            // the outpatient sheet.
            ReportHelper.Print("贵州省医疗保险住院病人医药费用结算报销明细清单(打印)", dic);
        }

        #endregion 打印结算单
    }
}
