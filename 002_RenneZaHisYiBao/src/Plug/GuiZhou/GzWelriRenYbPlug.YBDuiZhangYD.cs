/*
 * Sends a batch of settled insurance records to the insurance service for reconciliation and
 * returns its per-record answers. Each cost row is written as an ITEM block inside a ROW root,
 * with the row's fields taken either from its yb-prefixed members or from its plain members,
 * depending on the parameter flag. The XML is wrapped with inputFormat, stored in the shared
 * astr_jysr_xml field and sent through CallSvr as transaction A40. Each child of the reply's
 * OUTPUT element becomes one dynamic result object.
 */
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using RenneZa.Emr.Models;
using System;
using RenneZa.His.YiBao.Util;
using System.IO.Compression;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 社保逻辑。
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 共用代码
        #region 医保对账

        /// <summary>
        /// Takes the rows as dynamic objects, so a row without a member that is read here fails at
        /// run time when the binder cannot find it. An empty list still sends a ROW element with no
        /// items.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<object> YBDuiZhangYD(YBDuiZhangParam param, List<object> hisCostDetail)
        {
            // The capacity of 500 is only a starting size, and the builder grows as items are
            // appended.
            StringBuilder xmlParam = new StringBuilder(500);
            xmlParam.AppendLine("<ROW>"); //: 交易信息明细（根节点）
            foreach (dynamic vo in hisCostDetail)
            {
                xmlParam.AppendLine("<ITEM>"); //：单条数据节点
                // When IsYbData is set, every value comes from the yb-prefixed members. Otherwise
                // the plain members are used, along with the jylsh/czlsh fallback further down.
                if (param.IsYbData)
                {
                    decimal fyze = NumberUtil.ToDecimal(vo.ybfyze);
                    // The fund payment is the sum of eight components. For example, ybtczf 100
                    // plus ybzhzf 20.5, with the rest at 0, gives JJZF "120.50".
                    decimal jjzf = NumberUtil.ToDecimal(vo.ybtczf) + NumberUtil.ToDecimal(vo.ybdezf) + NumberUtil.ToDecimal(vo.ybgwyzf) + NumberUtil.ToDecimal(vo.ybjzzf) + NumberUtil.ToDecimal(vo.ybqyzf) + NumberUtil.ToDecimal(vo.ybqtzf1) + NumberUtil.ToDecimal(vo.ybqtzf2) + NumberUtil.ToDecimal(vo.ybzhzf);
                    xmlParam.Append("<CZLSH>").Append(vo.ybczlsh).Append("</CZLSH>").AppendLine();
                    xmlParam.Append("<GRBH>").Append(vo.ybgrbh).Append("</GRBH>").AppendLine();
                    xmlParam.Append("<YYBM>").Append(Common.His.his.YBHospitalCode).Append("</YYBM>").AppendLine();
                    xmlParam.Append("<XM>").Append(vo.ybxm).Append("</XM>").AppendLine();
                    // The "0.00" format always writes two decimals, so 12.3 is sent as "12.30".
                    xmlParam.Append("<FYZE>").Append(fyze.ToString("0.00")).Append("</FYZE>").AppendLine();
                    xmlParam.Append("<JJZF>").Append(jjzf.ToString("0.00")).Append("</JJZF>").AppendLine();
                    xmlParam.Append("<JSRQ>").Append(DateTimeUtil.GetDateTime(vo.ybjsrq).ToString(DateTimeUtil.DateFormatLong)).Append("</JSRQ>").AppendLine();
                    // The reconciliation result is always sent as "0" in both branches.
                    xmlParam.Append("<DZJG>").Append("0").Append("</DZJG>").AppendLine();
                    xmlParam.Append("<YBLX>").Append(vo.ybyblx).Append("</YBLX>").AppendLine();
                    xmlParam.Append("<JBR>").Append(vo.ybjbr).Append("</JBR>").AppendLine();
                    // YDBZ is written only for a nonlocal session whose context holds ydbz. A
                    // context value of "0" maps to "Y", and any other value, including null, maps
                    // to "N".
                    if (isNonlocal && context.ContainsKey("ydbz"))
                    {
                        string ydbz = object.Equals(context["ydbz"], "0") ? "Y" : "N";
                        xmlParam.Append("<YDBZ>").Append(ydbz).Append("</YDBZ>").AppendLine();
                    }
                }
                else
                {
                    decimal fyze = NumberUtil.ToDecimal(vo.zje);
                    // This sum has nine components because it also includes qtzf3, which the yb
                    // branch does not add.
                    decimal jjzf = NumberUtil.ToDecimal(vo.tczf) + NumberUtil.ToDecimal(vo.dezf) + NumberUtil.ToDecimal(vo.gwyzf) + NumberUtil.ToDecimal(vo.jzzf) + NumberUtil.ToDecimal(vo.qyzf) + NumberUtil.ToDecimal(vo.qtzf1) + NumberUtil.ToDecimal(vo.qtzf2) + NumberUtil.ToDecimal(vo.qtzf3) + NumberUtil.ToDecimal(vo.zhzf);
                    // The serial number prefers jylsh. It falls back only when jylsh is null,
                    // empty or whitespace.
                    string czlsh = vo.jylsh;
                    if (string.IsNullOrWhiteSpace(czlsh))
                    {
                        // For a nonlocal record with ydbz "0", the placeholder "0000" is sent. In
                        // every other case czlsh is used, even if it is also blank.
                        if (isNonlocal && context.ContainsKey("ydbz") && object.Equals(context["ydbz"], "0"))
                        {
                            czlsh = "0000";
                        }
                        else
                        {
                            czlsh = vo.czlsh;
                        }
                    }
                    xmlParam.Append("<CZLSH>").Append(czlsh).Append("</CZLSH>").AppendLine();
                    xmlParam.Append("<GRBH>").Append(vo.grbh).Append("</GRBH>").AppendLine();
                    xmlParam.Append("<YYBM>").Append(Common.His.his.YBHospitalCode).Append("</YYBM>").AppendLine();
                    xmlParam.Append("<XM>").Append(vo.xm).Append("</XM>").AppendLine();
                    xmlParam.Append("<FYZE>").Append(fyze.ToString("0.00")).Append("</FYZE>").AppendLine();
                    xmlParam.Append("<JJZF>").Append(jjzf.ToString("0.00")).Append("</JJZF>").AppendLine();
                    xmlParam.Append("<JSRQ>").Append(DateTimeUtil.GetDateTime(vo.jsrq).ToString(DateTimeUtil.DateFormatLong)).Append("</JSRQ>").AppendLine();
                    xmlParam.Append("<DZJG>").Append("0").Append("</DZJG>").AppendLine();
                    xmlParam.Append("<YBLX>").Append(vo.yblx).Append("</YBLX>").AppendLine();
                    xmlParam.Append("<JBR>").Append(vo.jbr).Append("</JBR>").AppendLine();
                    if (isNonlocal && context.ContainsKey("ydbz"))
                    {
                        string ydbz = object.Equals(context["ydbz"], "0") ? "Y" : "N";
                        xmlParam.Append("<YDBZ>").Append(ydbz).Append("</YDBZ>").AppendLine();
                    }
                }
                xmlParam.AppendLine("</ITEM>");
            }
            xmlParam.AppendLine("</ROW>");

            // inputFormat is expected to hold a {0} slot for the ROW block. The result is kept in
            // a field, so it stays readable after the call.
            astr_jysr_xml = string.Format(inputFormat, xmlParam.ToString());
            //调用通用接口
            string returnMsg = "";
            YBException exception = null;
            // CallSvr returns an exception instead of throwing it, and it fills returnMsg by
            // reference. A non-null exception is rethrown here, so no reply is parsed.
            exception = CallSvr(context, "A40", "1.01.4.0", astr_jysr_xml, ref returnMsg, false);
            if (exception != null) { throw exception; }

            // XElement.Parse throws on an empty or non-XML reply. A reply without an OUTPUT
            // element gives an empty list instead.
            IEnumerable<XElement> items = XElement.Parse(returnMsg.ToString()).Element("OUTPUT")?.Elements() ?? Enumerable.Empty<XElement>();
            var list = new List<object>();
            foreach (var item in items)
            {
                dynamic dataResult = new ExpandoObject();
                // A missing child element yields "" through the supplied default.
                dataResult.czlsh = GetXElementValue(item, "CZLSH", "");
                // A returned serial number of exactly "0" replaces the order id with "无" and skips
                // the DDID lookup.
                dataResult.ddid = string.Equals(dataResult.czlsh, "0") ? "无" : GetXElementValue(item, "DDID", "");
                dataResult.zfje = GetXElementValue(item, "ZFJE", "");
                dataResult.fyfw = GetXElementValue(item, "FYFW", "");
                dataResult.xzbk = GetXElementValue(item, "XZBK", "");
                dataResult.xzbk1 = GetXElementValue(item, "XZBK1", "");
                dataResult.hzbk = GetXElementValue(item, "HZBK", "");
                dataResult.hzbk1 = GetXElementValue(item, "HZBK1", "");
                list.Add(dataResult);
            }

            // The list holds one object per OUTPUT child, in document order, and it is not matched
            // back to the input rows.
            return list;
        }

        #endregion
        #endregion
    }
}
