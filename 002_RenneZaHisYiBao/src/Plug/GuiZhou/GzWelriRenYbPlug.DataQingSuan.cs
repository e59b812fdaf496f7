/*
 * Fetches a list of records from a remote service, puts them into a table, and shows them as a
 * print preview of a report. The service is called in one of two ways, chosen by
 * param.QingSuanType: an XML request through GzOrgYbPlug.CallServiceYD, or a JSON dictionary
 * through GzOrgYbPlug.CallService. Each branch turns every returned record into one row of the
 * same 27-column DataTable. Each branch also copies a few per-record fields into local header
 * variables. When the loop ends, these variables hold the last record's values. They are passed as
 * report parameters, the template is loaded, the table is filled in, and a preview is shown.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Data;
using System.Text;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.Api.V2;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models;
using RenneZa.His.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.Common.Helper;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// Returns nothing and gives no result to the caller. Service failures and parse errors are
        /// thrown from here, and the report preview is the only visible output.
        /// </summary>
        public void DataQingSuan(YBQingSuanResult param)
        {
           
            // baseLineService is created on first use and then kept on the instance. Both branches
            // pass its Context to the service call, so the service must exist before either call.
            if (baseLineService == null)
            {
                baseLineService = YBService.New(GzOrgYbPlug.ID, true);
            }
            // The header values start empty and are overwritten by each record in the loops below.
            // With zero records the report gets these empty strings. With several records only the
            // last one's values reach the report.
            string clrAccountNumber = "";
            string OrgName = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalName;
            string YbOrgNo = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBCenterCode;
            // The operator falls back to the logged-in user's name only when ClrApplyUserName is
            // null. An empty string is kept as it is.
            string ClrOperator = param.ClrApplyUserName ?? ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName;
            string FeeTypeCode = "";
            string FeeTypeName = "";
            string Psncrtfid = "";
            string Owerrule = "";
            string NyPlanNumber = "";
            // This dictionary is only read in the XML branch, where it maps a returned code to the
            // value stored in the table. Codes not found in it pass through unchanged. Because a
            // collection initializer calls Add, a repeated key would throw ArgumentException when
            // the method runs.
            Dictionary<string, string> FeeTypeDictionary = new Dictionary<string, string>()
            {
               { StringTable.StringLookup.Lookup(283584), StringTable.StringLookup.Lookup(283598) },
               { StringTable.StringLookup.Lookup(283664), StringTable.StringLookup.Lookup(170472) },
               { StringTable.StringLookup.Lookup(283706), StringTable.StringLookup.Lookup(283720) },
               { StringTable.StringLookup.Lookup(283472), StringTable.StringLookup.Lookup(429458) },
               { StringTable.StringLookup.Lookup(283610), StringTable.StringLookup.Lookup(283624) },

            };
            // Both branches write into this one column layout of 27 columns. Any column a branch
            // does not assign stays DBNull in that row. The XML branch leaves several of the
            // amount columns unassigned.
            DataTable dts = new DataTable();
            dts.Columns.Add(StringTable.StringLookup.Lookup(131102));
            dts.Columns.Add(StringTable.StringLookup.Lookup(129728));
            dts.Columns.Add(StringTable.StringLookup.Lookup(129524));
            dts.Columns.Add(StringTable.StringLookup.Lookup(429470));
            dts.Columns.Add(StringTable.StringLookup.Lookup(181180));
            dts.Columns.Add(StringTable.StringLookup.Lookup(286186));
            dts.Columns.Add(StringTable.StringLookup.Lookup(196776));
            dts.Columns.Add(StringTable.StringLookup.Lookup(196806));
            dts.Columns.Add(StringTable.StringLookup.Lookup(287756));
            dts.Columns.Add(StringTable.StringLookup.Lookup(197422));
            dts.Columns.Add(StringTable.StringLookup.Lookup(214262));
            dts.Columns.Add(StringTable.StringLookup.Lookup(287840));
            dts.Columns.Add(StringTable.StringLookup.Lookup(429500));
            dts.Columns.Add(StringTable.StringLookup.Lookup(429518));
            dts.Columns.Add(StringTable.StringLookup.Lookup(429542));
            dts.Columns.Add(StringTable.StringLookup.Lookup(429568));
            dts.Columns.Add(StringTable.StringLookup.Lookup(429606));
            dts.Columns.Add(StringTable.StringLookup.Lookup(214296));
            dts.Columns.Add(StringTable.StringLookup.Lookup(197328));
            dts.Columns.Add(StringTable.StringLookup.Lookup(197152));
            dts.Columns.Add(StringTable.StringLookup.Lookup(197242));
            dts.Columns.Add(StringTable.StringLookup.Lookup(197172));
            dts.Columns.Add(StringTable.StringLookup.Lookup(197220));
            dts.Columns.Add(StringTable.StringLookup.Lookup(197264));
            dts.Columns.Add(StringTable.StringLookup.Lookup(197456));
            dts.Columns.Add(StringTable.StringLookup.Lookup(197198));
            dts.Columns.Add(StringTable.StringLookup.Lookup(287814));
            // The selector string is compared by calling Equals on the looked-up string. A null
            // QingSuanType therefore falls into the JSON branch instead of throwing. The same
            // looked-up key is also one of the FeeTypeDictionary keys.
            if (StringTable.StringLookup.Lookup(283472).Equals(param.QingSuanType))
            {
                StringBuilder strRequestXml = new StringBuilder();
                strRequestXml.AppendLine(StringTable.StringLookup.Lookup(259928));
                strRequestXml.AppendLine(StringTable.StringLookup.Lookup(259944));
                strRequestXml.AppendLine(StringTable.StringLookup.Lookup(259964));
                // Each value is placed between an opening string and a closing string, one line
                // per value. ClrNumber, the point organisation code and ClrYbSerialNumber are
                // appended as they are, without any conversion.
                strRequestXml.Append(StringTable.StringLookup.Lookup(285936)).Append(param.ClrNumber).AppendLine(StringTable.StringLookup.Lookup(285958));
                strRequestXml.Append(StringTable.StringLookup.Lookup(270966)).Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode).AppendLine(StringTable.StringLookup.Lookup(270998));//定点医药机构编号
                strRequestXml.Append(StringTable.StringLookup.Lookup(285558)).Append(param.ClrYbSerialNumber).AppendLine(StringTable.StringLookup.Lookup(285598));//交易流水号
                strRequestXml.AppendLine(StringTable.StringLookup.Lookup(260388));
                strRequestXml.AppendLine(StringTable.StringLookup.Lookup(260408));
                strRequestXml.AppendLine(StringTable.StringLookup.Lookup(260430));
                YBException ybException = null;
                string strResultXml = null;
                string serviceName = StringTable.StringLookup.Lookup(429632);
                // CallServiceYD returns a YBException rather than throwing it, and hands back the
                // response through the ref string. The check below rethrows that exception, so no
                // parsing happens after a failed call.
                ybException = GzOrgYbPlug.CallServiceYD(baseLineService.Context, serviceName, StringTable.StringLookup.Lookup(429660), strRequestXml.ToString(), ref strResultXml, "", false, "", false, null);
               
                if (ybException != null) throw ybException;
                // XElement.Parse throws if the response is not well-formed XML.
                XElement root = XElement.Parse(strResultXml);
                // Only one named child of the root is read. If that child is missing, the table
                // stays empty, but the report is still printed with empty header values.
                XElement rootElement = root.Element(StringTable.StringLookup.Lookup(258798));
                if (rootElement != null)
                {
                    // Every child element becomes one table row. Field names are looked up in
                    // upper case, so the response must use the upper-cased form of each key.
                    foreach (XElement item in rootElement.Elements())
                    {
                        FeeTypeCode = GetXElementValue(item, StringTable.StringLookup.Lookup(191950).ToUpper(), "");
                        FeeTypeName = GetXElementValue(item, StringTable.StringLookup.Lookup(191982).ToUpper(), "");
                        Psncrtfid = GetXElementValue(item, StringTable.StringLookup.Lookup(286318).ToUpper(), "");
                        Owerrule = GetXElementValue(item, StringTable.StringLookup.Lookup(197626).ToUpper(), "");
                        clrAccountNumber = GetXElementValue(item, StringTable.StringLookup.Lookup(285816).ToUpper(), "");
                        var dtRow = dts.NewRow();
                        // The first table column (key 131102) is never set in this branch. Only
                        // this coded column is passed through GetFieldValueByKey here.
                        dtRow[StringTable.StringLookup.Lookup(129728)] = GzOrgYbPlug.GetFieldValueByKey(StringTable.StringLookup.Lookup(129728), GetXElementValue(item, StringTable.StringLookup.Lookup(129728).ToUpper(), ""));
                        var feeTypeCode = GetXElementValue(item, StringTable.StringLookup.Lookup(129524).ToUpper(), "");
                        // Example: a code found in FeeTypeDictionary is replaced by its mapped
                        // value, and any other code is kept as it is. The result goes both to
                        // NyPlanNumber and to two table columns, so in this branch those columns
                        // hold the same value.
                        NyPlanNumber = FeeTypeDictionary.ContainsKey(feeTypeCode) ? FeeTypeDictionary[feeTypeCode] : feeTypeCode;
                        dtRow[StringTable.StringLookup.Lookup(129524)] = NyPlanNumber;
                        dtRow[StringTable.StringLookup.Lookup(429470)] = FeeTypeDictionary.ContainsKey(feeTypeCode) ? FeeTypeDictionary[feeTypeCode] : feeTypeCode;
                        // This column is always blank in the XML branch. The JSON branch fills it
                        // through GetFieldValueByKey.
                        dtRow[StringTable.StringLookup.Lookup(181180)] = "";
                        dtRow[StringTable.StringLookup.Lookup(286186)] = GetXElementValue(item, StringTable.StringLookup.Lookup(286186).ToUpper(), "");
                        // Amount fields arrive as text and go through NumberUtil.ToDecimal. A
                        // missing element reaches it as the "" default from GetXElementValue.
                        dtRow[StringTable.StringLookup.Lookup(196776)] = NumberUtil.ToDecimal(GetXElementValue(item, StringTable.StringLookup.Lookup(196776).ToUpper(), ""));
                        dtRow[StringTable.StringLookup.Lookup(197422)] = NumberUtil.ToDecimal(GetXElementValue(item, StringTable.StringLookup.Lookup(197422).ToUpper(), ""));
                        dtRow[StringTable.StringLookup.Lookup(197152)] = NumberUtil.ToDecimal(GetXElementValue(item, StringTable.StringLookup.Lookup(197152).ToUpper(), ""));
                        dtRow[StringTable.StringLookup.Lookup(197242)] = NumberUtil.ToDecimal(GetXElementValue(item, StringTable.StringLookup.Lookup(197242).ToUpper(), ""));
                        dtRow[StringTable.StringLookup.Lookup(197172)] = NumberUtil.ToDecimal(GetXElementValue(item, StringTable.StringLookup.Lookup(197172).ToUpper(), ""));
                        dtRow[StringTable.StringLookup.Lookup(197328)] = NumberUtil.ToDecimal(GetXElementValue(item, StringTable.StringLookup.Lookup(197328).ToUpper(), ""));
                        dtRow[StringTable.StringLookup.Lookup(197198)] = NumberUtil.ToDecimal(GetXElementValue(item, StringTable.StringLookup.Lookup(197198).ToUpper(), ""));
                        dtRow[StringTable.StringLookup.Lookup(197264)] = NumberUtil.ToDecimal(GetXElementValue(item, StringTable.StringLookup.Lookup(197264).ToUpper(), ""));
                        dtRow[StringTable.StringLookup.Lookup(197456)] = NumberUtil.ToDecimal(GetXElementValue(item, StringTable.StringLookup.Lookup(197456).ToUpper(), ""));
                        dtRow[StringTable.StringLookup.Lookup(287814)] = NumberUtil.ToDecimal(GetXElementValue(item, StringTable.StringLookup.Lookup(287814).ToUpper(), ""));
                        dts.Rows.Add(dtRow);
                    }
                }
            }
            else
            {
                // The request is a nested dictionary: the serial number and the point organisation
                // code sit inside an inner dictionary, stored under a single outer key.
                Dictionary<string, object> dicParams = new Dictionary<string, object>();//创建一个字典
                Dictionary<string, object> dicReq = new Dictionary<string, object>();

                dicReq.Add(StringTable.StringLookup.Lookup(429708), param.ClrYbSerialNumber);
                dicReq.Add(StringTable.StringLookup.Lookup(191950), ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode);

                dicParams.Add(StringTable.StringLookup.Lookup(191184), dicReq);

                YBException ybException = null;
                string strResultJson = null;
                string serviceName = StringTable.StringLookup.Lookup(429744);

                // This call uses the same error pattern as the XML branch. The exception comes
                // back as a return value, the JSON text comes back through the ref string, and the
                // exception is rethrown before any parsing.
                ybException = GzOrgYbPlug.CallService(baseLineService.Context, serviceName, StringTable.StringLookup.Lookup(429756), dicParams, ref strResultJson, "", false, "", false);

                if (ybException != null) throw ybException;

                // The response must be a JSON object holding an array under the looked-up key. If
                // that property is absent, Value returns null and the foreach below cannot run
                // over it.
                JArray data = JsonConvert.DeserializeObject<JObject>(strResultJson).Value<JArray>(StringTable.StringLookup.Lookup(193732));
                foreach (JToken item in data)
                {
                    // Value<string> yields null for an absent property, so in this branch the
                    // header variables can end up null instead of "".
                    FeeTypeCode = item.Value<string>(StringTable.StringLookup.Lookup(191950));
                    FeeTypeName = item.Value<string>(StringTable.StringLookup.Lookup(191982));
                    Psncrtfid = item.Value<string>(StringTable.StringLookup.Lookup(286318));
                    Owerrule = item.Value<string>(StringTable.StringLookup.Lookup(197626));
                    clrAccountNumber = item.Value<string>(StringTable.StringLookup.Lookup(285816));
                    var dtRow = dts.NewRow();

                    // Coded fields are passed through GzOrgYbPlug.GetFieldValueByKey, with the
                    // column key as the lookup name, before they are stored.
                    dtRow[StringTable.StringLookup.Lookup(131102)] = GzOrgYbPlug.GetFieldValueByKey(StringTable.StringLookup.Lookup(131102), item.Value<string>(StringTable.StringLookup.Lookup(131102)));
                    dtRow[StringTable.StringLookup.Lookup(129728)] = GzOrgYbPlug.GetFieldValueByKey(StringTable.StringLookup.Lookup(129728), item.Value<string>(StringTable.StringLookup.Lookup(129728)));
                    var feeTypeCode = item.Value<string>(StringTable.StringLookup.Lookup(129524));
                    // Unlike the XML branch, this column keeps the raw code. The translated value
                    // goes only to NyPlanNumber and to the column after it.
                    dtRow[StringTable.StringLookup.Lookup(129524)] = feeTypeCode;
                    NyPlanNumber = GzOrgYbPlug.GetFieldValueByKey(StringTable.StringLookup.Lookup(129524), item.Value<string>(StringTable.StringLookup.Lookup(129524)));
                    dtRow[StringTable.StringLookup.Lookup(429470)] = NyPlanNumber;
                    dtRow[StringTable.StringLookup.Lookup(181180)] = GzOrgYbPlug.GetFieldValueByKey(StringTable.StringLookup.Lookup(181180), item.Value<string>(StringTable.StringLookup.Lookup(181180)));
                    dtRow[StringTable.StringLookup.Lookup(286186)] = item.Value<string>(StringTable.StringLookup.Lookup(286186));
                    // The amounts are read as decimal?, so an absent or null property gives null
                    // rather than zero. This branch fills every amount column that the table
                    // defines.
                    dtRow[StringTable.StringLookup.Lookup(196776)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(196776));
                    dtRow[StringTable.StringLookup.Lookup(196806)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(196806));
                    dtRow[StringTable.StringLookup.Lookup(287756)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(287756));
                    dtRow[StringTable.StringLookup.Lookup(197422)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(197422));
                    dtRow[StringTable.StringLookup.Lookup(214262)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(214262));
                    dtRow[StringTable.StringLookup.Lookup(287840)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(287840));
                    dtRow[StringTable.StringLookup.Lookup(429500)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(429500));
                    dtRow[StringTable.StringLookup.Lookup(429518)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(429518));
                    dtRow[StringTable.StringLookup.Lookup(429542)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(429542));
                    dtRow[StringTable.StringLookup.Lookup(429568)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(429568));
                    dtRow[StringTable.StringLookup.Lookup(429606)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(429606));
                    dtRow[StringTable.StringLookup.Lookup(214296)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(214296));
                    dtRow[StringTable.StringLookup.Lookup(197328)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(197328));
                    dtRow[StringTable.StringLookup.Lookup(197152)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(197152));
                    dtRow[StringTable.StringLookup.Lookup(197242)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(197242));
                    dtRow[StringTable.StringLookup.Lookup(197172)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(197172));
                    dtRow[StringTable.StringLookup.Lookup(197220)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(197220));
                    dtRow[StringTable.StringLookup.Lookup(197264)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(197264));
                    dtRow[StringTable.StringLookup.Lookup(197456)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(197456));
                    dtRow[StringTable.StringLookup.Lookup(197198)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(197198));
                    dtRow[StringTable.StringLookup.Lookup(287814)] = item.Value<decimal?>(StringTable.StringLookup.Lookup(287814));
                    dts.Rows.Add(dtRow);
                }
            }
            
            // Header parameters for the report. They come from the host context and from the last
            // record processed, and one key matches a table column name.
            Dictionary<string, object> mapFlds = new Dictionary<string, object>();
            mapFlds[StringTable.StringLookup.Lookup(285816)] = clrAccountNumber;
            mapFlds[StringTable.StringLookup.Lookup(429776)] = OrgName;
            mapFlds[StringTable.StringLookup.Lookup(429798)] = YbOrgNo;
            mapFlds[StringTable.StringLookup.Lookup(429824)] = ClrOperator;
            mapFlds[StringTable.StringLookup.Lookup(191950)] = FeeTypeCode;
            mapFlds[StringTable.StringLookup.Lookup(191982)] = FeeTypeName;
            mapFlds[StringTable.StringLookup.Lookup(286318)] = Psncrtfid;
            mapFlds[StringTable.StringLookup.Lookup(197626)] = Owerrule;
            mapFlds[StringTable.StringLookup.Lookup(429470)] = NyPlanNumber;
            // The report is built from a template id found by lookup, with caching turned off
            // through Cache(false).
            ReportHelper r = ReportHelper.NewPrint().SetTemplateId(StringTable.StringLookup.Lookup(429900))
                .AddParams(mapFlds).Cache(false);

            // The template is loaded first, then the table is filled in, and the preview is shown
            // last.
            r.LoadTemplate();
            if (dts != null)
            {
                // dts is always created at the top of the method, so this fill runs even when no
                // records came back. In that case the template receives an empty table.
                r.FillData(dts);
            }
            r.PrintPreview(false);

        }
        
    }
}
