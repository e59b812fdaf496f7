/*
 * Builds reconciliation rows for one day or for a month-long range by calling an insurance query
 * service once per day and turning each returned XML row into a dynamic object. The
 * "useYibaoQueryType" flag picks the path: when true, each day goes through the baseline service
 * via CallServiceYD with an <input> request; when false, each day goes through CallSvr with the
 * plug's own context. Rows from every day are appended to one list in day order. The
 * baseLineService field is created on first use and reused by later calls.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using NPOI.SS.UserModel;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2;
using System.Collections;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using NPOI.HSSF.UserModel;
using NPOI.SS.Formula.Functions;
using NPOI.XSSF.UserModel;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Plug.GuiZhou;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 医保对账
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Object> GetYiDiDuiZhangData(IDictionary<string, Object> data)
        {
            #region 不用改
            // The reversal page (GzWelriRenDuiZhangReversalYDVM) sends one date: a month ("yyyy-MM")
            // when it queries through the baseline service, otherwise a day.
            var isCostMode = (bool)data["useYibaoQueryType"];
            DateTime queryBegin = DateTimeUtil.GetDateTime(data["QueryDate"]);
            // In month mode the inclusive end is one month after the start minus one day, so a
            // start on the 1st covers that whole calendar month; in day mode the range is the
            // start date alone.
            DateTime queryEnd = isCostMode ? queryBegin.AddMonths(1).AddDays(-1) : queryBegin;
            var retData = new List<Object>();

            if (isCostMode)
            {
                // Created only once, then kept on the instance for later reconciliation calls.
                if (baseLineService == null)
                {
                    baseLineService = YBService.New(Plug.GuiZhou.GzOrgYbPlug.ID, true);
                }

                var parameterBuilder = new StringBuilder();//入参

                DateTime dtzz = queryBegin;
                var dayServer = queryEnd - dtzz;
                // Inclusive day count: the TimeSpan's whole days plus one. A start on day 1 and an
                // end on day 31 give 30 + 1 = 31 queries.
                int daycount = dayServer.Days + 1;

                for (int i = 0; i < daycount; i++)
                {
                    DateTime dtend = dtzz.AddDays(i);
                    // One builder is reused across days, so it is cleared to keep each request to
                    // that day's parameters only.
                    parameterBuilder.Clear();
                    parameterBuilder.AppendLine("<input>");
                    parameterBuilder.AppendLine("<akb020>" + Common.His.his.PointOrgCode + "</akb020>");//经办机构
                    parameterBuilder.AppendLine("<aka130>" + GzInsConst.YbType.ZJMYB_YLJGXZHL + "</aka130>");
                    parameterBuilder.Append("<bka616>").Append("0").AppendLine("</bka616>");
                    // Begin and end dates (aae030 and aae031) are the same day, so each request
                    // covers exactly one day.
                    parameterBuilder.Append("<aae030>").Append(dtend.ToString("yyyyMMdd")).AppendLine("</aae030>");
                    parameterBuilder.Append("<aae031>").Append(dtend.ToString("yyyyMMdd")).AppendLine("</aae031>");
                    parameterBuilder.AppendLine("<aaz216></aaz216>");
                    parameterBuilder.AppendLine("<aae400></aae400>");
                    parameterBuilder.AppendLine("</input>");

                    YBException baseexcel = null;
                    string result = null;
                    var interfaceName = GzInsConst.YdSvr.ZJMREP_YLJGXZHL;
                    // Failures come back as a returned exception rather than being thrown, and the
                    // response text is delivered through the ref argument.
                    baseexcel = Plug.GuiZhou.GzOrgYbPlug.CallServiceYD(baseLineService.Context, interfaceName, "query", parameterBuilder.ToString(), ref result);
                    if (baseexcel != null)
                    {
                        // An error on any day stops the whole query, and rows gathered for earlier
                        // days are not returned.
                        throw baseexcel;
                    }
                    XElement xele = XElement.Parse(result);
                    // A response without an "output" element adds no rows for that day instead of
                    // failing.
                    foreach (var item in xele.Element("output")?.Elements() ?? Enumerable.Empty<XElement>())
                    {
                        // ExpandoObject lets each row expose members named after the XML tags it
                        // was read from.
                        dynamic obj = new System.Dynamic.ExpandoObject();
                        obj.aae140 = GetXElementValue(item, "aae140");
                        obj.aka120 = GetXElementValue(item, "aka120");
                        obj.aae011 = GetXElementValue(item, "aae011");
                        obj.akc264 = GetXElementValue(item, "akc264");
                        obj.yka081 = GetXElementValue(item, "yka081");
                        obj.aae013 = GetXElementValue(item, "aae013");
                        obj.aae030 = GetXElementValue(item, "aae030");
                        obj.aae031 = GetXElementValue(item, "aae031");
                        obj.baz023 = GetXElementValue(item, "baz023");
                        retData.Add(obj);
                    }
                }
            }
            else
            {
                DateTime dtzz = queryBegin;
                var dayServer = queryEnd - dtzz;
                // In this path queryEnd equals queryBegin, so the count is 0 + 1 and only one
                // request is sent.
                int daycount = dayServer.Days + 1;
                for (int i = 0; i < daycount; i++)
                {
                    DateTime dtend = dtzz.AddDays(i);
                    StringBuilder sbuilder = new StringBuilder(500);
                    sbuilder.Append("<aae030_begin>")
                        .Append(dtend.ToString(DateTimeUtil.DateFormatShort))
                        .Append("</aae030_begin>").AppendLine();
                    // The source_model element is written only for non-local business when the
                    // context holds "yl_type". The value "02" maps to 外伤 and any other value maps
                    // to 省内外就医, and it is sent as the enum's integer.
                    if (isNonlocal && context.ContainsKey("yl_type"))
                    {
                        var sourceType = object.Equals(context["yl_type"], "02")
                            ? EnumInsSourceType.外伤
                            : EnumInsSourceType.省内外就医;
                        sbuilder.Append("<source_model>")
                            .Append((int)sourceType)
                            .Append("</source_model>").AppendLine();
                    }
                    // The day's fragment is placed into inputFormat and stored in the
                    // astr_jysr_xml field, which is overwritten on each iteration.
                    astr_jysr_xml = string.Format(inputFormat, sbuilder.ToString());
                    string result = "";
                    CallSvr(context, GzInsConst.AppCode.GH, GzInsConst.YdSvr.FYCXDZ, astr_jysr_xml, ref result);
                    // A response without a "result" element adds no rows for that day.
                    foreach (var item in XElement.Parse(result.ToString()).Element("result")?.Elements() ?? Enumerable.Empty<XElement>())
                    {
                        dynamic obj = new System.Dynamic.ExpandoObject();
                        obj.aac001 = GetXElementValue(item, "aac001");
                        obj.aac003 = GetXElementValue(item, "aac003");
                        obj.aae240 = GetXElementValue(item, "aae240");
                        obj.aae151 = GetXElementValue(item, "aae151");
                        obj.bkc038 = GetXElementValue(item, "bkc038");
                        obj.aae308 = GetXElementValue(item, "aae308");
                        obj.aae140 = GetXElementValue(item, "aae140");
                        obj.aka120 = GetXElementValue(item, "aka120");
                        obj.aae030 = GetXElementValue(item, "aae030");
                        retData.Add(obj);
                    }
                }
            }
            #endregion

            #region 不用改
            // Holds the rows from all days in query order. The list is empty when no day returned
            // any rows.
            return retData;
            #endregion
        }
        #endregion
    }
}
