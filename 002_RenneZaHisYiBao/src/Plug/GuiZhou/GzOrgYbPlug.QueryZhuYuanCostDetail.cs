/*
 * Handles inpatient settlement refunds and inpatient fee-detail queries against the medical
 * insurance service. A refund calls interface 2202. Only after that call succeeds does it undo
 * discharge and then delete the stored cost details. A detail query calls 2205 with JSON data. If
 * that call fails with the message that the new insurance enrollment-type policy is not enabled,
 * it falls back to an XML query on 2194 and reshapes the result into a JSON array. Every call
 * shares the context field, which also carries non-insurance exceptions when they are wrapped in
 * YBException.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    ///     贵州医保组件代码
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        ///     环境
        /// </summary>
        protected YBContext context;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient)
        {
            try
            {
                // The request body nests the patient, settlement and visit ids under a single
                // "data" key.
                Dictionary<string, object> para = new Dictionary<string, object>();
                Dictionary<string, object> refundData = new Dictionary<string, object>();
                refundData["patientId"] = patient.YiBaoId;
                refundData["jyno"] = patient.YBJieSuanId;
                refundData["mdtrtId"] = patient.YiBaoPatientId;
                para["data"] = refundData;

                YBException ex = null;
                string ret = null;
                string interfaceCode = "2202";
                // CallService reports failure through its return value instead of throwing, so the
                // null check below is what stops the refund.
                ex = CallService(context, interfaceCode, "JS202", para, ref ret, patient["YiBaoOrgCode"].ToString(), false);
                if (ex != null)
                {
                    throw ex;
                }

                // Local rollback runs only after the remote refund has succeeded. If ChuYuanUndo
                // throws, the cost details are not deleted and the error is wrapped below.
                ChuYuanUndo(patient);

                DeleteZhuYuanCostDetail(patient);
            }
            catch (YBException)
            {
                // Insurance errors are rethrown as they are, so they are not wrapped a second time
                // by the general handler.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is kept on the shared context before it is wrapped, so
                // callers can still reach it.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string QueryZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            Dictionary<string, object> para = new Dictionary<string, object>();

            Dictionary<string, object> queryData = new Dictionary<string, object>();
            queryData["mdtrtId"] = patient.YiBaoPatientId;
            queryData["jyno"] = patient.YBJieSuanId;
            queryData["patientId"] = patient.YiBaoId;
            para["data"] = queryData;

            YBException ex = null;
            string ret = null;
            string interfaceCode = "2205";
            ex = CallService(context, interfaceCode, "JS205", para, ref ret, patient["YiBaoOrgCode"].ToString(), false);
            if (ex != null)
            {
                // A null message counts as no match. Only this exact policy message triggers the
                // fallback; every other error propagates.
                if (ex.Message?.Contains("未启用新医保投保类型政策") ?? false)
                {
                    return QueryZhuYuanCostDetailYd(patient);
                }
                throw ex;
            }

            // The raw response string from 2205 is returned without any parsing.
            return ret;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string QueryZhuYuanCostDetailYd(YBZhuYuanPatient patient)
        {
            System.Text.StringBuilder argsxml = new System.Text.StringBuilder();
            argsxml.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            argsxml.AppendLine("<response>");
            argsxml.AppendLine("<message>");
            // The institution id comes from the global organisation code, not from the patient's
            // YiBaoOrgCode used for routing.
            argsxml.Append("<jgid>").Append(RenneZa.His.Common.His.his.PointOrgCode).AppendLine("</jgid>");
            argsxml.Append("<patientId>").Append(patient.YiBaoId).AppendLine("</patientId>");
            argsxml.Append("<jyno>").Append(patient.YBJieSuanId).AppendLine("</jyno>");
            // Only one fixed page of up to 1000 rows is requested; rows beyond that are not
            // fetched.
            argsxml.Append("<pageNumber>").Append(1).AppendLine("</pageNumber>");
            argsxml.Append("<pageSize>").Append(1000).AppendLine("</pageSize>");
            argsxml.AppendLine("</message>");
            argsxml.AppendLine("</response>");
            YBException ex = null;
            string ret = null;
            string interfaceCode = "2194";
            // The visit id is passed as an extra "业务编号" entry instead of inside the XML body.
            ex = CallServiceYD(context, interfaceCode,"UF_QUERY_FLOW", argsxml.ToString(), ref ret, patient["YiBaoOrgCode"].ToString(), false, "", false,
                new Dictionary<string, object> { { "业务编号", patient.YiBaoPatientId } });
            if (ex != null)
            {
                throw ex;
            }
            XmlDocument xmlDoc=new XmlDocument();
            // Clearing the resolver stops LoadXml from fetching external DTDs or entities
            // referenced by the response.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(ret);
            // In the JSON conversion, repeated result elements become an array, but a single
            // element becomes an object; the two branches below handle each case.
            string jsonText = Newtonsoft.Json.JsonConvert.SerializeXmlNode(xmlDoc);
            JObject jsonObject = JsonConvert.DeserializeObject<JObject>(jsonText);

            // Each step assumes that response, message and output exist. A missing level fails
            // here rather than yielding null.
            JToken resultToken = jsonObject.Value<JObject>("response").Value<JObject>("message").Value<JObject>("output").Value<JToken>("result");
            if (resultToken is JArray jarr)
            {
                for (int i = 0; i < jarr.Count; i++)
                {
                    JObject itemobj = (JObject)jarr[i];
                    // Short-named copies are added beside the original fields, all kept as
                    // strings; a missing source field leaves a null value.
                    itemobj["XMBH"] = itemobj.Value<string>("items");            // 医保项目编码
                    itemobj["XMMC"] = itemobj.Value<string>("nhimName");            // 医保项目名称
                    itemobj["RQ"] = itemobj.Value<string>("chgtime");               // 日期
                    itemobj["MJ"] = itemobj.Value<string>("price");                 // 单价
                    itemobj["SL"] = itemobj.Value<string>("cnt");                   // 数量
                }

                return jarr.ToString();
            }
            else if (resultToken is JObject jobj)//如果只有一个，那么只给一个js对象
            {
                jobj["XMBH"] = jobj.Value<string>("items");            // 医保项目编码
                jobj["XMMC"] = jobj.Value<string>("nhimName");            // 医保项目名称
                jobj["RQ"] = jobj.Value<string>("chgtime");               // 日期
                jobj["MJ"] = jobj.Value<string>("price");                 // 单价
                jobj["SL"] = jobj.Value<string>("cnt");                   // 数量
                // The single object is wrapped in a list, so callers receive an array in both
                // cases.
                return Newtonsoft.Json.JsonConvert.SerializeObject(new List<object> { jobj});
            }

            // An empty string is returned when result is absent or is neither an array nor an
            // object.
            return "";
        }
    }
}
