/*
 * Queries fee-type records for one authorization number (dictParam "AnumId") from a
 * medical-insurance service and returns them as dynamic objects that share one set of property
 * names. On the first call a service instance is created and kept in the baseLineService field,
 * and later calls reuse it. When PersonKind is "1", an XML request goes through CallServiceYD and
 * the records are read from XML. Any other PersonKind sends a dictionary through CallService,
 * parses a JSON reply, and keeps only the records whose akc189 equals the AnumId. Either call's
 * non-null exception is thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Object> GetQingSuanRecBaseLine(IDictionary<String, Object> dictParam)
        {
            // The service is built only when the field is still null, so every later call uses the
            // same instance and its Context.
            if (baseLineService == null)
            {
                baseLineService = YBService.New(GzOrgYbPlug.ID, true);
            }

            List<Object> list = new List<Object>();

            // dictParam must hold a non-null PersonKind value, otherwise the indexer or ToString
            // throws before any request is sent.
            string personKind = dictParam["PersonKind"].ToString();

            // The match is an exact string comparison, so values such as "01" or " 1" take the
            // JSON branch.
            if ("1".Equals(personKind))
            {
                StringBuilder bodyContent = new StringBuilder();
                bodyContent.AppendLine("<business>");
                bodyContent.AppendLine("<input>");
                bodyContent.AppendLine("<MdcareSecuritycenter414>");

                // The AnumId object is written through its ToString, and a null value adds nothing
                // between the tags.
                bodyContent.Append("<akc189>").Append(dictParam["AnumId"]).AppendLine("</akc189>");
                bodyContent.Append("<akb020>").Append(Common.His.his.PointOrgCode).AppendLine("</akb020>");

                bodyContent.AppendLine("</MdcareSecuritycenter414>");
                bodyContent.AppendLine("</input>");
                bodyContent.AppendLine("</business>");

                YBException ex = null;
                String res = null;

                String servicecode = "DictFyType.queryFyType";

                // A failure comes back as a non-null exception rather than being thrown, and a
                // successful reply is written into res through the ref parameter.
                ex = GzOrgYbPlug.CallServiceYD(baseLineService.Context, servicecode, "DictFyType", bodyContent.ToString(), ref res, "", false, "", false, null);

                if (ex != null)
                {
                    throw ex;
                }

                // XElement.Parse needs res to be well-formed XML. A reply with no records element
                // yields an empty list instead of failing.
                foreach (XElement resultXElement in XElement.Parse(res).Element("records")?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    dynamic ed = new ExpandoObject();
                    // In this branch every property is a string, with "" when an element is
                    // absent. In the JSON branch FEE_SOURCE_CODE is an int and the three ratios
                    // are decimals, so callers get different runtime types depending on
                    // PersonKind.
                    ed.FyTypeCode = GetXElementValue(resultXElement, "MED_FREE_TYPE_CODE", "");
                    ed.FyTypeName = GetXElementValue(resultXElement, "MED_FREE_TYPE_NAME", "");
                    ed.MED_FREE_TYPE_NAME = GetXElementValue(resultXElement, "MED_FREE_TYPE_NAME", "");
                    ed.WzfdlCode = GetXElementValue(resultXElement, "EMP_TYPE_CODE", "");
                    ed.WzfdlName = GetXElementValue(resultXElement, "EMP_TYPE_NAME", "");
                    ed.FySourceName = GetXElementValue(resultXElement, "FEE_SOURCE", "");
                    ed.MedicareType = GetXElementValue(resultXElement, "FEE_SOURCE_CODE", "");
                    ed.JbName = GetXElementValue(resultXElement, "FEE_SOURCE_NAME", "");
                    ed.MED_FREE_TYPE_KIND_NAME = GetXElementValue(resultXElement, "MED_FREE_TYPE_KIND_NAME", "");
                    ed.akc189 = GetXElementValue(resultXElement, "MED_AUTHORIZATION_CODE", "");
                    ed.FEE_SOURCE_CODE = GetXElementValue(resultXElement, "PLACE_CODE", "");
                    ed.ZjzfRatio = GetXElementValue(resultXElement, "AKC031", "");
                    ed.ZfRatio = GetXElementValue(resultXElement, "AKC032", "");
                    ed.GrzfRatio = GetXElementValue(resultXElement, "AKC040", "");
                    ed.YbbxPayType = GetXElementValue(resultXElement, "MED_PERSON_AMOUNT", "");
                    ed.MbPlace = GetXElementValue(resultXElement, "PLACE_NAME", "");
                    ed.BuyTypeCode = GetXElementValue(resultXElement, "PAY_TYPE", "");

                    list.Add(ed);
                }
            }
            else
            {
                Dictionary<string, object> bodyContent = new Dictionary<String, Object>();
                bodyContent["akc189"] = dictParam["AnumId"];
                // Unlike the XML branch, which sends PointOrgCode, akb020 is sent empty here.
                bodyContent["akb020"] = "";

                YBException ex = null;
                String res = null;

                String servicecode = "DictFyType.queryFyType";

                ex = GzOrgYbPlug.CallService(baseLineService.Context, servicecode, "DictFyType", bodyContent, ref res, "", false, "", false);

                if (ex != null)
                {
                    throw ex;
                }

                // The reply must be a JSON object whose "records" property is an array for both
                // casts to succeed.
                JArray resultArray = (JArray)((JObject)JsonConvert.DeserializeObject(res))["records"];

                foreach (JToken item in resultArray)
                {
                    dynamic ed = new ExpandoObject();
                    // FyTypeCode, FySourceName and MbPlace get no value from the reply and are
                    // left empty.
                    ed.FyTypeCode = "";
                    ed.FyTypeName = item.Value<string>("MED_FREE_TYPE_NAME");
                    ed.MED_FREE_TYPE_NAME = item.Value<string>("MED_FREE_TYPE_NAME");
                    ed.WzfdlCode = item.Value<string>("WzfdlCode");
                    ed.WzfdlName = item.Value<string>("WzfdlName");
                    ed.FySourceName = "";
                    ed.MedicareType = item.Value<string>("MedicareType");
                    ed.JbName = item.Value<string>("JbName");
                    ed.MED_FREE_TYPE_KIND_NAME = item.Value<string>("MED_FREE_TYPE_KIND_NAME");
                    ed.akc189 = item.Value<string>("akc189");
                    ed.FEE_SOURCE_CODE = item.Value<int>("FEE_SOURCE_CODE");
                    ed.ZjzfRatio = item.Value<decimal>("ZjzfRatio");
                    ed.ZfRatio = item.Value<decimal>("ZfRatio");
                    ed.GrzfRatio = item.Value<decimal>("GrzfRatio");
                    ed.YbbxPayType = item.Value<string>("YbbxPayType");
                    ed.MbPlace = "";
                    ed.BuyTypeCode = item.Value<string>("INDIV_HOSP_FLAG");

                    // Appending "" turns a null akc189 into "". For example, with AnumId 12345 a
                    // record carrying "12345" is kept, while a record with no akc189 is kept only
                    // when AnumId is null or empty.
                    if (ed.akc189 + "" == (dictParam["AnumId"]?.ToString() ?? ""))
                    {
                        list.Add(ed);
                    }
                }
            }

            // The list is empty when the reply contains no records or, in the JSON branch, when
            // none of them match.
            return list;

        }
    }
}
