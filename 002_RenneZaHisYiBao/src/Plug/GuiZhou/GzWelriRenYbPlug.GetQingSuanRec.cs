/*
 * Queries the medical insurance service for the clearing records of one settlement and turns each
 * returned record into a dynamic object. The settlement id from the caller's dictionary is wrapped
 * in a request, sent through CallSvr as transaction "1005", and every child of the reply's
 * setllist element becomes one list entry.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;


namespace RenneZa.His.YiBao.Plug.GuiZhou
{
        /// <summary>
        /// 贵州银海医保服务实现
        /// </summary>
        public sealed partial class GzWelriRenYbPlug : YBBase
        {
            /// <summary>
            /// 获取清算信息
            /// </summary>
            /// <param name="data"></param>
            /// <returns></returns>
            public override List<Object> GetQingSuanRec(IDictionary<string, object> data)
            {
                //医保接口调用
                var sb = new StringBuilder(500);
                // Reads data["setl_id"], so the caller must supply that key; its value is placed
                // inside a setlid element of the request body.
                sb.Append("<setlid>").Append(data["setl_id"]).Append("</setlid>").AppendLine();
                // The request is stored in the shared astr_jysr_xml field, which is then handed to
                // CallSvr, so each call overwrites it.
                astr_jysr_xml = string.Format(inputFormat, sb.ToString());
                var acrXml = "";
                // acrXml starts empty and is filled by CallSvr through ref; an empty or malformed
                // reply makes XElement.Parse below throw.
                CallSvr(context, ServerType.YwTbj, "1005", astr_jysr_xml, ref acrXml, false);
                // When the reply has no setllist element, items falls back to an empty sequence,
                // so an empty list is returned rather than a null error.
                IEnumerable<XElement> items = XElement.Parse(acrXml).Element("setllist")
                    ?.Elements() ?? Enumerable.Empty<XElement>();
                var ols = new List<object>();
                foreach (XElement item in items)
                {
                    // Each record gets the same eighteen members, named after the XML tags, so
                    // callers read them dynamically; child elements not listed here are dropped.
                    dynamic dobj = new ExpandoObject();
                    dobj.attr_day = GetXElementValue(item, "attr_day", "");
                    dobj.stmt_no = GetXElementValue(item, "stmt_no", "");
                    dobj.oth_ser_sum_amt = GetXElementValue(item, "oth_ser_sum_amt", "");
                    dobj.oth_ser_owned_amt = GetXElementValue(item, "oth_ser_owned_amt", "");
                    dobj.self_sbp_hasp_amt = GetXElementValue(item, "self_sbp_hasp_amt", "");
                    dobj.oth_org_hasp_amt = GetXElementValue(item, "oth_org_hasp_amt", "");
                    dobj.dz_item = GetXElementValue(item, "dz_item", "");
                    dobj.clr_owned_flag = GetXElementValue(item, "clr_owned_flag", "");
                    dobj.med_type = GetXElementValue(item, "med_type", "");
                    dobj.fixmedins_name = GetXElementValue(item, "fixmedins_name", "");
                    dobj.idet_type = GetXElementValue(item, "idet_type", "");
                    dobj.cash_sca_pay_amt = GetXElementValue(item, "cash_sca_pay_amt", "");
                    dobj.age_flag = GetXElementValue(item, "age_flag", "");
                    dobj.oth_age_pay_amt = GetXElementValue(item, "oth_age_pay_amt", "");
                    dobj.dz_amt = GetXElementValue(item, "dz_amt", "");
                    dobj.sum_owned_flag = GetXElementValue(item, "sum_owned_flag", "");
                    dobj.insuplc = GetXElementValue(item, "insuplc", "");
                    dobj.oth_org_owned_amt = GetXElementValue(item, "oth_org_owned_amt", "");
                    ols.Add(dobj);
                }
                // The list keeps the order of the setllist children.
                return ols;
            }
    }
}
