/*
 * Maps request codes to small dictionaries of fixed key/value strings, and runs the reconciliation
 * calls that send totals to the insurance service and turn its reply into a
 * Model.YBDuiZhangResult. YBDuiZhangBaseLine sends nested dictionaries through
 * GzOrgYbPlug.CallService and reads a JSON reply. YBDuiZhangQuery instead fills the shared
 * astr_jysr_xml field through inputFormat, sends it with CallSvr and reads the XML reply with
 * GetXElementValue. GetDictByCode and YBDuiZhangQuery both read the isNonlocal member, so its
 * value at call time changes what they build. YBDuiZhangDetailBaseLine only dispatches on the
 * clearing type to the YD or Local detail methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 医保插件 贵州银海
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : RenneZa.His.YiBao.Interface.YBBase
    {
        /// <summary>
        /// Compares code against a fixed list of looked-up strings in order, and the first match
        /// returns its dictionary; only if none match is FieldValueMap consulted, and null comes
        /// back when that also has no entry. Every call builds a new dictionary, so a caller may
        /// change the result without touching later calls. Many branches repeat the same key/value
        /// pairs as separate literals, so changing one pair means finding every copy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.Dictionary<string, string> GetDictByCode(string code)
        {
            // This table entry is the same key YBDuiZhangBaseLine uses for QingSuanType. Its nine
            // pairs are the union of the pairs returned separately for the codes checked at 42 and
            // 50–92.
            if (string.Equals(code, StringTable.StringLookup.Lookup(129524)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283664),StringTable.StringLookup.Lookup(170472)},
                    {StringTable.StringLookup.Lookup(283584),StringTable.StringLookup.Lookup(283598)},
                    {StringTable.StringLookup.Lookup(283610),StringTable.StringLookup.Lookup(283624)},
                    {StringTable.StringLookup.Lookup(283706),StringTable.StringLookup.Lookup(283720)},
                    {StringTable.StringLookup.Lookup(283472),StringTable.StringLookup.Lookup(283962)},
                    {StringTable.StringLookup.Lookup(283484),StringTable.StringLookup.Lookup(283496)},
                    {StringTable.StringLookup.Lookup(283508),StringTable.StringLookup.Lookup(283520)},
                    {StringTable.StringLookup.Lookup(283532),StringTable.StringLookup.Lookup(283544)},
                    {StringTable.StringLookup.Lookup(127808),StringTable.StringLookup.Lookup(299406)},
                };
            }
            // Four pairs; the branch for the codes at 130 returns its first three, and the branch
            // at 191 adds one more key.
            if (string.Equals(code, StringTable.StringLookup.Lookup(205214)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(170464)},
                    {StringTable.StringLookup.Lookup(125652),StringTable.StringLookup.Lookup(298476)},
                    {StringTable.StringLookup.Lookup(125668),StringTable.StringLookup.Lookup(126872)},
                    {StringTable.StringLookup.Lookup(125682),StringTable.StringLookup.Lookup(283296)},
                };
            }
            // Two distinct codes share one result, the same two pairs returned for the code at
            // 156.
            if (string.Equals(code, StringTable.StringLookup.Lookup(308260)) || string.Equals(code, StringTable.StringLookup.Lookup(308284)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283584),StringTable.StringLookup.Lookup(283598)},
                    {StringTable.StringLookup.Lookup(283610),StringTable.StringLookup.Lookup(283624)},
                };
            }
            // From here to 92, each code returns exactly one of the pairs that also appear in the
            // nine-pair dictionary above, so a key and its value can be checked against that list.
            if (string.Equals(code, StringTable.StringLookup.Lookup(308308)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283664),StringTable.StringLookup.Lookup(170472)},
                };
            }
            if (string.Equals(code, StringTable.StringLookup.Lookup(308332)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                   {StringTable.StringLookup.Lookup(283706),StringTable.StringLookup.Lookup(283720)},
                };
            }
            if (string.Equals(code, StringTable.StringLookup.Lookup(308356)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(127808),StringTable.StringLookup.Lookup(299406)},
                };
            }
            if (string.Equals(code, StringTable.StringLookup.Lookup(283932)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283472),StringTable.StringLookup.Lookup(283962)},
                };
            }
            if (string.Equals(code, StringTable.StringLookup.Lookup(283974)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283484),StringTable.StringLookup.Lookup(283496)},
                };
            }
            if (string.Equals(code, StringTable.StringLookup.Lookup(284004)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283508),StringTable.StringLookup.Lookup(283520)},
                };
            }
            if (string.Equals(code, StringTable.StringLookup.Lookup(284034)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283532),StringTable.StringLookup.Lookup(283544)},
                };
            }
            // The content depends on isNonlocal. When it is true, two pairs are added (keys 125596
            // and 804); when it is false, one pair (key 798) is added instead. In both cases the
            // pair keyed 125652 follows, for example two or three entries in total.
            if (string.Equals(code, StringTable.StringLookup.Lookup(283248)))
            {
                System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
                // Dictionary.Add throws ArgumentException on a repeated key, so the keys added in
                // each path must stay distinct. The collection initializers elsewhere call Add as
                // well and follow the same rule.
                if (isNonlocal)
                {
                    dict.Add(StringTable.StringLookup.Lookup(125596), StringTable.StringLookup.Lookup(92282));
                    dict.Add(StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(283288));
                }
                else
                {
                    dict.Add(StringTable.StringLookup.Lookup(798), StringTable.StringLookup.Lookup(207074));
                }
                dict.Add(StringTable.StringLookup.Lookup(125652) ,StringTable.StringLookup.Lookup(283296));
                return dict;
            }
            // Same isNonlocal split as the branch above, with one more fixed pair (key 125668)
            // before the shared 125652 pair, giving three or four entries.
            if (string.Equals(code, StringTable.StringLookup.Lookup(283304)))
            {
                System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
                if (isNonlocal)
                {
                    dict.Add(StringTable.StringLookup.Lookup(125596), StringTable.StringLookup.Lookup(92282));
                    dict.Add(StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(283288));
                }
                else
                {
                    dict.Add(StringTable.StringLookup.Lookup(798), StringTable.StringLookup.Lookup(207074));
                }
                dict.Add(StringTable.StringLookup.Lookup(125668), StringTable.StringLookup.Lookup(283344));
                dict.Add(StringTable.StringLookup.Lookup(125652), StringTable.StringLookup.Lookup(283296));
                return dict;
            }
            // Three codes share one three-pair result, identical to the first three pairs of the
            // branch at 32.
            if (string.Equals(code, StringTable.StringLookup.Lookup(283352)) || string.Equals(code, StringTable.StringLookup.Lookup(283382)) || string.Equals(code, StringTable.StringLookup.Lookup(283412)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    { StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(170464)},
                    { StringTable.StringLookup.Lookup(125652), StringTable.StringLookup.Lookup(298476)},
                    { StringTable.StringLookup.Lookup(125668), StringTable.StringLookup.Lookup(126872)},
                };
            }
            if (string.Equals(code, StringTable.StringLookup.Lookup(308380)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(125682),StringTable.StringLookup.Lookup(283296)}
                };
            }
            // Key 283472 is paired here with 283344, while the branches at 17, 71, 164 and 179
            // pair the same key with 283962. The other three pairs match their single-pair
            // branches.
            if (string.Equals(code, StringTable.StringLookup.Lookup(283442)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283472),StringTable.StringLookup.Lookup(283344)},
                    {StringTable.StringLookup.Lookup(283484),StringTable.StringLookup.Lookup(283496)},
                    {StringTable.StringLookup.Lookup(283508),StringTable.StringLookup.Lookup(283520)},
                    {StringTable.StringLookup.Lookup(283532),StringTable.StringLookup.Lookup(283544)},
                };
            }
            if (string.Equals(code, StringTable.StringLookup.Lookup(283556)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283584),StringTable.StringLookup.Lookup(283598)},
                    {StringTable.StringLookup.Lookup(283610),StringTable.StringLookup.Lookup(283624)},
                };
            }
            // Combines the single pairs of the codes at 50 and 71.
            if (string.Equals(code, StringTable.StringLookup.Lookup(283636)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283664),StringTable.StringLookup.Lookup(170472)},
                    {StringTable.StringLookup.Lookup(283472),StringTable.StringLookup.Lookup(283962)},
                };
            }
            if (string.Equals(code, StringTable.StringLookup.Lookup(283678)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283706),StringTable.StringLookup.Lookup(283720)},
                };
            }
            // Seven codes share one six-pair result. It is the nine-pair set at 17 without the
            // pairs keyed 283484, 283508 and 283532.
            if (string.Equals(code, StringTable.StringLookup.Lookup(283732)) || string.Equals(code, StringTable.StringLookup.Lookup(283760)) || string.Equals(code, StringTable.StringLookup.Lookup(283788)) || string.Equals(code, StringTable.StringLookup.Lookup(283816)) || string.Equals(code, StringTable.StringLookup.Lookup(283844)) || string.Equals(code, StringTable.StringLookup.Lookup(283872)) || string.Equals(code, StringTable.StringLookup.Lookup(283900)))//相同处理
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(283664),StringTable.StringLookup.Lookup(170472)},
                    {StringTable.StringLookup.Lookup(283584),StringTable.StringLookup.Lookup(283598)},
                    {StringTable.StringLookup.Lookup(283610),StringTable.StringLookup.Lookup(283624)},
                    {StringTable.StringLookup.Lookup(283706),StringTable.StringLookup.Lookup(283720)},
                    {StringTable.StringLookup.Lookup(283472),StringTable.StringLookup.Lookup(283962)},
                    {StringTable.StringLookup.Lookup(127808),StringTable.StringLookup.Lookup(299406)},
                };
            }
            // Five pairs. The value under key 125596 (300478) differs from the one the isNonlocal
            // branches put under that key.
            if (string.Equals(code, StringTable.StringLookup.Lookup(283214)))
            {
                return new System.Collections.Generic.Dictionary<string, string>()
                {
                    {StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(170464)},
                    {StringTable.StringLookup.Lookup(125596),StringTable.StringLookup.Lookup(300478)},
                    {StringTable.StringLookup.Lookup(125652),StringTable.StringLookup.Lookup(298476)},
                    {StringTable.StringLookup.Lookup(125668),StringTable.StringLookup.Lookup(126872)},
                    {StringTable.StringLookup.Lookup(125682),StringTable.StringLookup.Lookup(283296)}
                };
            }
            // Fallback for any code none of the fixed branches recognised. The returned dictionary
            // is the stored instance, not a copy.
            if (FieldValueMap.ContainsKey(code))
            {
                return FieldValueMap[code];
            }
            // Callers must handle null for an unknown code.
            return null;
        }

        /// <summary>
        /// Reads the text of a named child element of root, and returns defValue when root is null
        /// or has no such child. The string name converts implicitly to an XName with no namespace,
        /// so namespaced children are not found. Value concatenates all descendant text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetXElementValue(System.Xml.Linq.XElement root, string XName, string defValue = "")
        {
            if (root == null)
            {
                return defValue;
            }
            // When several children share the name, Element returns the first, so only that one is
            // read.
            if (root.Elements(XName).Any())
            {
                return root.Element(XName).Value;
            }
            return defValue;
        }

        /// <summary>
        /// 医保对账(基线)
        /// </summary>
        /// <param name="param">医保对账参数实体</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Model.YBDuiZhangResult YBDuiZhangBaseLine(Model.YBDuiZhangParam param)
        {
            // Sends the reconciliation totals as a two-level dictionary through
            // GzOrgYbPlug.CallService and maps the JSON reply. Unlike YBDuiZhangQuery, a service
            // error is thrown rather than returned in the result.
            Service.YBService ybService = Service.YBService.New(GzOrgYbPlug.ID, true);
            Dictionary<string, object> param01 = new Dictionary<string, object>();
            // Keys are table lookups. Both dates use DateFormatShort, so only the date part is
            // sent.
            param01[StringTable.StringLookup.Lookup(131102)] = param.InsureType;
            //清算类别
            param01[StringTable.StringLookup.Lookup(129524)] = param.QingSuanType;
            //医疗机构编码
            param01[StringTable.StringLookup.Lookup(284740)] = RenneZa.His.Common.His.his.YBCenterCode;
            //对账开始日期
            param01[StringTable.StringLookup.Lookup(284766)] = param.StartDate.ToString(RenneZa.Common.Util.DateTimeUtil.DateFormatShort);
            //对账结束日期
            param01[StringTable.StringLookup.Lookup(284796)] = param.EndDate.ToString(RenneZa.Common.Util.DateTimeUtil.DateFormatShort);
            //结算费用总额
            param01[StringTable.StringLookup.Lookup(196776)] = param.TotalAmount;
            //统筹支付金额
            param01[StringTable.StringLookup.Lookup(197422)] = param.FundPaymentAmount;
            //个人账户支付金额
            param01[StringTable.StringLookup.Lookup(197328)] = param.AccountPaymentAmount;
            //明细数量
            param01[StringTable.StringLookup.Lookup(284824)] = param.TotalNumber;
            // Fixed value, the same string that YBDuiZhangQuery sends in its last element and
            // later compares the reply's result code against.
            param01[StringTable.StringLookup.Lookup(129572)] = StringTable.StringLookup.Lookup(798);

            Dictionary<string, object> param02 = new Dictionary<string, object>();
            // The service expects the fields nested under one outer key, so param01 is wrapped
            // instead of being passed directly.
            param02[StringTable.StringLookup.Lookup(191184)] = param01;
            string fileName = StringTable.StringLookup.Lookup(225074);
            string resultValue = "";
            // resultValue receives the raw reply text. Any failure comes back as a YBException,
            // and only a null exception means resultValue can be parsed.
            Exceptions.YBException ex = GzOrgYbPlug.CallService(ybService.Context, fileName, StringTable.StringLookup.Lookup(225086), param02, ref resultValue, RenneZa.His.Common.His.his.YBCenterCode);
            if (ex != null)
            {
                // Rethrowing stops the method before parsing, so an empty resultValue is never
                // deserialized on the error path.
                throw ex;
            }
            Model.YBDuiZhangResult result = new Model.YBDuiZhangResult();
            // The reply must hold an object under key 285146. If it is missing, Value returns null
            // and the reads below throw NullReferenceException.
            Newtonsoft.Json.Linq.JObject input = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(resultValue);
            Newtonsoft.Json.Linq.JObject output = input.Value<Newtonsoft.Json.Linq.JObject>(StringTable.StringLookup.Lookup(285146));
            // Success is set as soon as the call returns without an exception; the result code in
            // Reuslt is copied but not checked.
            result.IsSucc = true;
            result.YBHospitalCode = output.Value<string>(StringTable.StringLookup.Lookup(284740));
            result.Reuslt = output.Value<string>(StringTable.StringLookup.Lookup(127546));
            result.ReusltDirections = output.Value<string>(StringTable.StringLookup.Lookup(285166));
            return result;
        }

        /// <summary>
        /// 医保对账查询
        /// </summary>
        /// <param name="param">医保对账参数实体</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Model.YBDuiZhangResult YBDuiZhangQuery(Model.YBDuiZhangParam param)
        {
            // Builds the request text one line per field, each value between an opening and a
            // closing looked-up fragment, then sends it with CallSvr. On a service error it
            // returns IsSucc = false with the message instead of throwing.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(500);
            sb.Append(StringTable.StringLookup.Lookup(308410)).Append(param.InsureType).Append(StringTable.StringLookup.Lookup(308434)).AppendLine();
            //清算类别
            sb.Append(StringTable.StringLookup.Lookup(308460)).Append(param.QingSuanType).Append(StringTable.StringLookup.Lookup(308484)).AppendLine();
            //对账开始日期
            sb.Append(StringTable.StringLookup.Lookup(308510)).Append(param.StartDate.ToString(RenneZa.Common.Util.DateTimeUtil.DateFormatShort)).Append(StringTable.StringLookup.Lookup(308544)).AppendLine();
            //对账结束日期
            sb.Append(StringTable.StringLookup.Lookup(308580)).Append(param.EndDate.ToString(RenneZa.Common.Util.DateTimeUtil.DateFormatShort)).Append(StringTable.StringLookup.Lookup(308612)).AppendLine();
            //结算费用总额
            sb.Append(StringTable.StringLookup.Lookup(308646)).Append(param.TotalAmount).Append(StringTable.StringLookup.Lookup(308680)).AppendLine();
            //统筹支付金额
            sb.Append(StringTable.StringLookup.Lookup(308716)).Append(param.FundPaymentAmount).Append(StringTable.StringLookup.Lookup(308754)).AppendLine();
            //个人账户支付金额
            sb.Append(StringTable.StringLookup.Lookup(308794)).Append(param.AccountPaymentAmount).Append(StringTable.StringLookup.Lookup(308818)).AppendLine();
            //明细数量
            sb.Append(StringTable.StringLookup.Lookup(308844)).Append(param.TotalNumber).Append(StringTable.StringLookup.Lookup(308888)).AppendLine();
            // Fixed last field; its value is the same string that marks success in the reply at
            // 320.
            sb.Append(StringTable.StringLookup.Lookup(308934)).Append(StringTable.StringLookup.Lookup(798)).Append(StringTable.StringLookup.Lookup(308974)).AppendLine();

            // The address line is added only for non-local calls whose context carries the key,
            // and both conditions are required. A local call sends no address element.
            if (isNonlocal && context.ContainsKey(StringTable.StringLookup.Lookup(770)))
            {
                // Static object.Equals compares the context value with the string. Any value that
                // is not an equal string selects the second address.
                string hisAddress = Equals(context[StringTable.StringLookup.Lookup(770)], StringTable.StringLookup.Lookup(804))
                    ? StringTable.StringLookup.Lookup(163478)
                    : StringTable.StringLookup.Lookup(158960);
                sb.Append(StringTable.StringLookup.Lookup(300992)).Append(hisAddress).Append(StringTable.StringLookup.Lookup(301020)).AppendLine();
            }
            // inputFormat takes the built lines as argument {0}. The result is stored in the
            // shared astr_jysr_xml member, so each call overwrites the previous request.
            astr_jysr_xml = string.Format(inputFormat, sb.ToString());

            string result = "";
            Exceptions.YBException ex = null;
            // The reply text arrives in result through the ref parameter and is parsed only when
            // no exception was returned.
            ex = CallSvr(context, StringTable.StringLookup.Lookup(309016), StringTable.StringLookup.Lookup(309032), astr_jysr_xml, ref result, false);

            Model.YBDuiZhangResult yBDuiZhangResult = new Model.YBDuiZhangResult();
            // Failure is reported inside the result: Reuslt gets a fixed text and ReusltDirections
            // the exception message.
            if (ex != null)
            {
                yBDuiZhangResult.IsSucc = false;
                yBDuiZhangResult.Reuslt = StringTable.StringLookup.Lookup(142948);
                yBDuiZhangResult.ReusltDirections = ex.Message;
            }
            else
            {
                System.Xml.Linq.XElement root = System.Xml.Linq.XElement.Parse(result.ToString());
                // Success requires the result element to equal the looked-up string 798 exactly. A
                // missing element yields "" through GetXElementValue and therefore IsSucc = false,
                // and the same element is copied into Reuslt.
                yBDuiZhangResult.IsSucc = string.Equals(StringTable.StringLookup.Lookup(798), GetXElementValue(root, StringTable.StringLookup.Lookup(127546), ""));
                yBDuiZhangResult.YBHospitalCode = GetXElementValue(root, StringTable.StringLookup.Lookup(284740), "");
                yBDuiZhangResult.Reuslt = GetXElementValue(root, StringTable.StringLookup.Lookup(127546), "");
                yBDuiZhangResult.ReusltDirections = GetXElementValue(root, StringTable.StringLookup.Lookup(285166), "");
            }
            return yBDuiZhangResult;
        }

        /// <summary>
        /// 医保对账明细(基线)
        /// </summary>
        /// <param name="param">医保对账参数实体</param>
        /// <param name="hisCostDetail"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Collections.Generic.List<object> YBDuiZhangDetailBaseLine(Model.YBDuiZhangParam param, System.Collections.Generic.List<object> hisCostDetail)
        {
            // Only a QingSuanType equal to table entry 283472 goes to the YD path. That string is
            // also a key in several GetDictByCode dictionaries. Any other value, null included,
            // since string.Equals(null, non-null) is false, goes to the Local path.
            if (string.Equals(param.QingSuanType, StringTable.StringLookup.Lookup(283472)))
            {
                return YBDuiZhangYDBaseLine(param, hisCostDetail);
            }
            else
            {
                return YBDuiZhangLocalBaseLine(param, hisCostDetail);
            }
        }

    }
}
