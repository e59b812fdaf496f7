/*
 * Queries the insurance service for a patient's settlement records and opens a print preview of
 * them as a report. The four transfer settlement codes send an XML request through CallServiceYD
 * and read each child of QSJSYZY_Q. Any other code sends a JSON request through CallService, after
 * InitBuss, and reads each entry of the output array. Each record becomes one row of a shared
 * DataTable, and the header fields of the last record become report parameters. A service error is
 * thrown before any row is built, so nothing is printed in that case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.Controls;
using System.Data;
using System.Xml.Linq;
using RenneZa.His.Models;
using System.Windows;
using RenneZa.Common.Util;
using RenneZa.His.Common.Helper;
using static RenneZa.His.Common.His;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// 本地结算
        /// </summary>
        public override void BLQingSuan(YBQingSuanResult param)
        {
            // These header fields start empty and are overwritten by every returned record, so the
            // report shows the last record's values; with no records they stay empty.
            string zhqy = "";
            string HospitalName = his.HospitalName;
            string YBCenterCode = his.YBCenterCode;
            // Falls back to the current HIS user when the caller gives no applicant name.
            string ClrApplyUserName = param.ClrApplyUserName ?? his.UserName;
            string mdtrtareaadmvs = "";
            string ybzlbz = "";
            string SPECIALTYCHILD = "";
            string sra = "";
            // Maps a treatment-type code to its display name and is used only in the XML branch; a
            // code not in the map is shown as the raw code.
            Dictionary<string, string> dicSra = new Dictionary<string, string>{
                {"1", "医院起付标准"},
                {"2","医院起付标准（普通病房）"},
                {"3","医院起付标准（高等病房）"},
                {"6102","三级医院院内转县级医院起付标准"},
                {"6103","二级医院院内转县级医院起付标准"},
                {"6106","一级医院院内转乡镇卫生院起付标准"},
                {"6107","三级医院院内转二级医院起付标准"},
                {"8","三级医院院内转外级外院起付标准"}
            };
            // Both branches use this column set. The XML branch fills only a subset and never sets
            // MZZY, MZZFJE, YLBZZFJE, JEZFJE, QTZFJE, YFZFJE, CLZFJE, TULZFJE, YSZFJE, CXFWJE,
            // YLZFJE or GFJB1.
            DataTable dt = new DataTable();
            dt.Columns.Add("MZZY");
            dt.Columns.Add("RYLB");
            dt.Columns.Add("YBZLBZ");
            dt.Columns.Add("YBZLBZMc");
            dt.Columns.Add("ZBZH");
            dt.Columns.Add("SPECIALTYCHILD");
            dt.Columns.Add("MYFWJE");
            dt.Columns.Add("MZZFJE");
            dt.Columns.Add("YLBZZFJE");
            dt.Columns.Add("ZFJE");
            dt.Columns.Add("JEZFJE");
            dt.Columns.Add("QTZFJE");
            dt.Columns.Add("YFZFJE");
            dt.Columns.Add("CLZFJE");
            dt.Columns.Add("TULZFJE");
            dt.Columns.Add("YSZFJE");
            dt.Columns.Add("CXFWJE");
            dt.Columns.Add("YLZFJE");
            dt.Columns.Add("MZJZZFJE");
            dt.Columns.Add("YBJZZFJE");
            dt.Columns.Add("SSFWJE");
            dt.Columns.Add("YYSRJE");
            dt.Columns.Add("GFJB1");
            dt.Columns.Add("GFJB2");
            dt.Columns.Add("TCZFJE");
            dt.Columns.Add("YCTCZFJE");
            dt.Columns.Add("BCZFJE");

            // Only these four QingSuanType codes take the XML path; any other value, including an
            // empty one, goes to the JSON path.
            if ("6102".Equals(param.QingSuanType) || "6103".Equals(param.QingSuanType) || "6106".Equals(param.QingSuanType) || "6107".Equals(param.QingSuanType))
            {
                #region 住院结算
                //住院
                StringBuilder xmlParam = new StringBuilder();
                xmlParam.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                xmlParam.AppendLine("<Root>");
                xmlParam.AppendLine("<Input>");
                xmlParam.Append("<KH>").Append(param.ClrNumber).AppendLine("</KH>");
                xmlParam.Append("<PatientAreaCode>").Append(his.PointOrgCode).AppendLine("</PatientAreaCode>");
                xmlParam.Append("<KSLX>").Append(param.ClrYbSerialNumber).AppendLine("</KSLX>");
                // The YWLX tag is sent only for 6106 and 6107; 6102 and 6103 send no business
                // type.
                if (param.QingSuanType == "6106" || param.QingSuanType == "6107")
                {
                    xmlParam.Append("<YWLX>").Append(param.QingSuanType).AppendLine("</YWLX>");
                }
                xmlParam.AppendLine("</Input>");
                xmlParam.AppendLine("<Sequence>1</Sequence>");
                xmlParam.AppendLine("</Root>");
                YBException ybhostException = null;
                string strXMLResponse = null;
                // For 6103 the method is QSJSYZY_Q2 with code 1003; 6102, 6106 and 6107 use
                // QSJSYZY_Q with 1002. In both cases the response is read under the QSJSYZY_Q
                // element below.
                string methodName = "6103".Equals(param.QingSuanType) ? "QSJSYZY_Q2" : "QSJSYZY_Q";
                ybhostException = CallServiceYD(context, methodName, "6103".Equals(param.QingSuanType) ? "1003" : "1002", xmlParam.ToString(), ref strXMLResponse, "", false, "", false, null);
                if (ybhostException != null)
                {
                    // This exception reaches the caller directly.
                    throw ybhostException;
                }
                // Each child element of QSJSYZY_Q is one settlement record, and its tags are
                // looked up by their upper-case names.
                XElement signInResponseXML = XElement.Parse(strXMLResponse);
                foreach (XElement xml in signInResponseXML.Element("QSJSYZY_Q")?.Elements())
                {
                    //筛选项
                    mdtrtareaadmvs = GetXElementValue(xml, "mdtrtareaadmvs".ToUpper(), "");
                    ybzlbz = GetXElementValue(xml, "ybzlbz".ToUpper(), "");
                    SPECIALTYCHILD = GetXElementValue(xml, "specialtychild".ToUpper(), "");
                    sra = GetXElementValue(xml, "SRA".ToUpper(), "");
                    zhqy = GetXElementValue(xml, "ZHQY".ToUpper(), "");

                    DataRow row = dt.NewRow();
                    // RYLB is translated through GetFieldValueByKey rather than stored as the raw
                    // code.
                    row["RYLB"] = GetFieldValueByKey("RYLB", GetXElementValue(xml, "RYLB".ToUpper(), ""));
                    string ybzlbzLocal = GetXElementValue(xml, "YBZLBZ".ToUpper(), "");
                    row["YBZLBZ"] = ybzlbzLocal;
                    row["YBZLBZMc"] = dicSra.ContainsKey(ybzlbzLocal) ? dicSra[ybzlbzLocal] : ybzlbzLocal;
                    row["ZBZH"] = "";
                    row["SPECIALTYCHILD"] = GetXElementValue(xml, "SPECIALTYCHILD".ToUpper(), "");
                    // A missing amount tag reaches NumberUtil.ToDecimal as the empty default
                    // passed to GetXElementValue.
                    row["MYFWJE"] = NumberUtil.ToDecimal(GetXElementValue(xml, "MYFWJE".ToUpper(), ""));
                    row["ZFJE"] = NumberUtil.ToDecimal(GetXElementValue(xml, "ZFJE".ToUpper(), ""));
                    row["YBJZZFJE"] = NumberUtil.ToDecimal(GetXElementValue(xml, "YBJZZFJE".ToUpper(), ""));
                    row["SSFWJE"] = NumberUtil.ToDecimal(GetXElementValue(xml, "SSFWJE".ToUpper(), ""));
                    row["YYSRJE"] = NumberUtil.ToDecimal(GetXElementValue(xml, "YYSRJE".ToUpper(), ""));
                    row["MZJZZFJE"] = NumberUtil.ToDecimal(GetXElementValue(xml, "MZJZZFJE".ToUpper(), ""));
                    row["YCTCZFJE"] = NumberUtil.ToDecimal(GetXElementValue(xml, "YCTCZFJE".ToUpper(), ""));
                    row["GFJB2"] = NumberUtil.ToDecimal(GetXElementValue(xml, "GFJB2".ToUpper(), ""));
                    row["TCZFJE"] = NumberUtil.ToDecimal(GetXElementValue(xml, "TCZFJE".ToUpper(), ""));
                    row["BCZFJE"] = NumberUtil.ToDecimal(GetXElementValue(xml, "BCZFJE".ToUpper(), ""));
                    dt.Rows.Add(row);
                }
                #endregion
            }
            else
            {
                // The request body has the shape {"data": {"KSLX": serial number,
                // "mdtrtareaadmvs": PointOrgCode}}.
                Dictionary<string, object> kslxParam = new Dictionary<string, object>();
                Dictionary<string, object> kslxData = new Dictionary<string, object>();
                kslxData["KSLX"] = param.ClrYbSerialNumber;
                kslxData["mdtrtareaadmvs"] = his.PointOrgCode;
                kslxParam["data"] = kslxData;
                YBException ybhostException = null;
                string strJSONResponse = null;
                string methodId = "QSJSMZ_Q";
                // InitBuss receives 2 when AreaClassify equals the escaped literal, and 0
                // otherwise; this runs before the service call.
                InitBuss(param.AreaClassify == ("\u0063\u006d\u0079") ? (2) : (0), null);
                // A returned exception is thrown before the response is parsed, so the report step
                // is never reached.
                ybhostException = CallService(context, methodId, "100002", kslxParam, ref strJSONResponse, "", false, "", false);
                if (ybhostException != null)
                {
                    throw ybhostException;
                }
                // Each element of the output array is one settlement record.
                JObject obj = JsonConvert.DeserializeObject<JObject>(strJSONResponse);
                foreach (var jo in obj.Value<JArray>("output"))
                {

                    // JSON key lookups are case-sensitive, so the lower-case keys read here for
                    // report parameters are different keys from the upper-case ones read for row
                    // columns.
                    mdtrtareaadmvs = jo.Value<string>("mdtrtareaadmvs");
                    ybzlbz = jo.Value<string>("ybzlbz");
                    SPECIALTYCHILD = jo.Value<string>("specialtychild");
                    sra = jo.Value<string>("SRA");
                    zhqy = jo.Value<string>("ZHQY");

                    DataRow row = dt.NewRow();
                    row["MZZY"] = GetFieldValueByKey("MZZY", jo.Value<string>("MZZY"));
                    row["RYLB"] = GetFieldValueByKey("RYLB", jo.Value<string>("RYLB"));
                    string ybzlbzLocal = jo.Value<string>("YBZLBZ");
                    row["YBZLBZ"] = ybzlbzLocal;
                    // Unlike the XML branch, the display name here comes from GetFieldValueByKey
                    // and not from dicSra.
                    row["YBZLBZMc"] = GetFieldValueByKey("YBZLBZ", jo.Value<string>("YBZLBZ"));
                    row["ZBZH"] = GetFieldValueByKey("ZBZH", jo.Value<string>("ZBZH"));
                    row["SPECIALTYCHILD"] = jo.Value<string>("SPECIALTYCHILD");
                    // With decimal?, a missing or null JSON amount reads as null instead of
                    // failing the conversion.
                    row["MYFWJE"] = jo.Value<decimal?>("MYFWJE");
                    row["MZZFJE"] = jo.Value<decimal?>("MZZFJE");
                    row["YLBZZFJE"] = jo.Value<decimal?>("YLBZZFJE");
                    row["ZFJE"] = jo.Value<decimal?>("ZFJE");
                    row["JEZFJE"] = jo.Value<decimal?>("JEZFJE");
                    row["QTZFJE"] = jo.Value<decimal?>("QTZFJE");
                    row["YFZFJE"] = jo.Value<decimal?>("YFZFJE");
                    row["CLZFJE"] = jo.Value<decimal?>("CLZFJE");
                    row["TULZFJE"] = jo.Value<decimal?>("TULZFJE");
                    row["YSZFJE"] = jo.Value<decimal?>("YSZFJE");
                    row["CXFWJE"] = jo.Value<decimal?>("CXFWJE");
                    row["YLZFJE"] = jo.Value<decimal?>("YLZFJE");
                    row["MZJZZFJE"] = jo.Value<decimal?>("MZJZZFJE");
                    row["YBJZZFJE"] = jo.Value<decimal?>("YBJZZFJE");
                    row["SSFWJE"] = jo.Value<decimal?>("SSFWJE");
                    row["YYSRJE"] = jo.Value<decimal?>("YYSRJE");
                    row["GFJB1"] = jo.Value<decimal?>("GFJB1");
                    row["GFJB2"] = jo.Value<decimal?>("GFJB2");
                    row["TCZFJE"] = jo.Value<decimal?>("TCZFJE");
                    row["YCTCZFJE"] = jo.Value<decimal?>("YCTCZFJE");
                    row["BCZFJE"] = jo.Value<decimal?>("BCZFJE");
                    dt.Rows.Add(row);
                }
            }

            // The report parameters hold the last record's header values together with the
            // hospital, the centre code and the applicant.
            Dictionary<string, object> reportParam = new Dictionary<string, object>();
            reportParam["ZHQY"] = zhqy;
            reportParam["HospitalName"] = HospitalName;
            reportParam["YBCenterCode"] = YBCenterCode;
            reportParam["ClrApplyUserName"] = ClrApplyUserName;
            reportParam["mdtrtareaadmvs"] = mdtrtareaadmvs;
            reportParam["ybzlbz"] = ybzlbz;
            reportParam["specialtychild"] = SPECIALTYCHILD;
            reportParam["SRA"] = sra;
            // sramc is the display name for the SRA code, looked up through GetFieldValueByKey.
            reportParam["sramc"] = GetFieldValueByKey("sra", sra);
            // Template 210 is used when QingSuanType contains the digit 6, and 211 otherwise. For
            // example, 6102 gives 210. A JSON-path code gives 210 if it also contains a 6, and 211
            // if it does not.
            ReportHelper report = ReportHelper.NewPrint().SetTemplateId(param.QingSuanType.Contains("6") ? "210" : "211").AddParams(reportParam).Cache(false);
            // The template is loaded after its parameters are set and before the data is filled.
            report.LoadTemplate();
            if (dt != null)
            {
                // All collected rows are bound in one call, and the table may be empty.
                report.FillData(dt);
            }
            // The preview opens as the last step, after the template, parameters and rows are all
            // in place.
            report.PrintPreview(false);
        }
    }
}
