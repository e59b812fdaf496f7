/*
 * Gathers the settlement records for one requested month and returns them as dynamic objects. When
 * YbVer is "Y", it sends the f3203 query once for each category code in a fixed map, then sends
 * one f3205 query. Each XML reply's "items" children become objects through
 * CreateYdQingSuanDetailObject. Otherwise it calls CallService with a JSON input, reads the array
 * under YBApiParamConst.list and copies each entry into an ExpandoObject, keeping only entries for
 * the requested month. Both paths read QsMonth from dictParam, and both add to one shared result
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using RenneZa.His.YiBao.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using Newtonsoft.Json.Converters;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override List<object> GetQingSuanRec(IDictionary<string, object> dictParam)
        {
            List<object> listResult = new List<object>();

            // Indexing throws KeyNotFoundException when YbVer is absent, and ToString throws when
            // its value is null, so callers must always supply it.
            string ybver = dictParam["YbVer"].ToString();
            if ("Y".Equals(ybver))
            {
                #region 调贵州省医保服务平台
                // Only the values are sent as the category code; the keys are never read.
                Dictionary<string, string> dictCyLb = new Dictionary<string, string>();
                dictCyLb.Add("1", "zycs");
                dictCyLb.Add("3", "mzcs");
                dictCyLb.Add("4", "lnbrcs");

                YBException oError = null;
                string strOutPut = null;

                string ftn = "f3203";//月清算列表查询的ftn都是f3203
                StringBuilder sbSendXml = null;
                foreach (var kvp in dictCyLb)
                {
                    sbSendXml?.Clear();
                    sbSendXml = this.BuildYdQingSuanInputXml(kvp.Value, dictParam["QsMonth"].ToString());

                    // A failed f3203 call is not thrown: that category simply adds nothing and the
                    // loop moves on to the next code.
                    oError = CallServiceYD(this.context, ftn, "月清算列表查询", sbSendXml.ToString(), ref strOutPut);

                    if (oError == null && !String.IsNullOrWhiteSpace(strOutPut))
                    {
                        // A reply without an "items" element yields null and is skipped, but
                        // malformed XML makes XElement.Parse throw out of the method.
                        IEnumerable<XElement> items = XElement.Parse(strOutPut).Element("items")?.Elements();

                        if (items != null)
                        {
                            foreach (XElement item in items)
                            {
                                dynamic itemObj = this.CreateYdQingSuanDetailObject(item);
                                // Records whose psn_cert_no is null, empty or whitespace are
                                // dropped.
                                if (!String.IsNullOrWhiteSpace(itemObj.psn_cert_no))
                                {
                                    listResult.Add(itemObj);
                                }
                            }//end foreach(XElement item in items)
                        }//end if(items!=null)
                    }
                }//end foreach(var kvp in dictCyLb)
                #endregion

                //门诊慢特病
                #region
                oError = null;
                strOutPut = null;
                ftn = "f3205";
                sbSendXml?.Clear();
                // An empty category code is passed for the f3205 query.
                sbSendXml = this.BuildYdQingSuanInputXml("", dictParam["QsMonth"].ToString());

                oError = CallServiceYD(this.context, ftn, "clczcs", sbSendXml.ToString(), ref strOutPut);
                // Unlike the f3203 loop, an error here is thrown, which discards the records
                // already collected.
                if (oError != null)
                    throw oError;

                // These early returns still hand back whatever the f3203 loop collected.
                if (String.IsNullOrWhiteSpace(strOutPut))
                    return listResult;

                IEnumerable<XElement> itemsMzmtb = XElement.Parse(strOutPut).Element("items")?.Elements();
                if (itemsMzmtb == null)
                    return listResult;

                foreach (XElement item in itemsMzmtb)
                {
                    dynamic itemObj = this.CreateYdQingSuanDetailObject(item);
                    if (!String.IsNullOrWhiteSpace(itemObj.psn_cert_no))
                    {
                        listResult.Add(itemObj);
                    }
                }//end foreach(XElement item in items)
                #endregion
            }
            else
            {
                #region 贵州省医保
                Dictionary<string, object> dictInput = new Dictionary<string, object>();
                dictInput["qsMonth"] = dictParam["QsMonth"];
                dictInput["centerCode"] = "";

                YBException oError = null;
                string strOutPut = null;

                string ftn = YBApiFtnConst.cs_qsymcxget;
                // InitBuss gets mode 2 when YbVer equals CSYB and 0 otherwise, and it must run
                // before CallService.
                InitBuss(CSYB.Equals(ybver) ? 2 : 0, null);
                oError = CallService(this.context, ftn, "清算月查询", dictInput, ref strOutPut);
                if (oError != null)
                    throw oError;

                // The casts throw if the output is not a JSON object or the list value is not an
                // array. If the key is missing, items is null and the foreach throws.
                JArray items =
                    (JArray)((JObject)JsonConvert.DeserializeObject(strOutPut))[YBApiParamConst.list];
                foreach (JToken item in items)
                {
                    dynamic itemObj = new ExpandoObject();
                    itemObj.centerCode = "";
                    // Both mdtrt_cert_no and psn_cert_no are read from the same psn_cert_no field.
                    itemObj.mdtrt_cert_no = item.Value<string>(YBApiParamConst.psn_cert_no);
                    itemObj.psn_cert_no = item.Value<string>(YBApiParamConst.psn_cert_no);
                    itemObj.ovrp_crt_amt = item.Value<string>(YBApiParamConst.ovrp_crt_amt);
                    itemObj.hifp_pay = item.Value<string>(YBApiParamConst.hifp_pay);
                    itemObj.medfee_sumamt = "";
                    itemObj.refd_setl_flag = item.Value<string>(YBApiParamConst.refd_setl_flag);
                    itemObj.acct_used_flag = item.Value<string>(YBApiParamConst.acct_used_flag);
                    itemObj.year_ice_bala = item.Value<string>(YBApiParamConst.year_ice_bala);
                    itemObj.qsMonth = item.Value<string>("qsMonth");
                    // These counts and refund amounts are converted to int and decimal, while the
                    // other fields stay strings or blanks.
                    itemObj.detl_cnt = item.Value<int>(YBApiParamConst.detl_cnt);
                    itemObj.refd_ifmi_insu_amt = item.Value<decimal>(YBApiParamConst.refd_ifmi_insu_amt);
                    itemObj.refd_hifp_acct_amt = item.Value<decimal>(YBApiParamConst.refd_hifp_acct_amt);
                    itemObj.refd_ifmi_insu_subj_amt = item.Value<decimal>(YBApiParamConst.refd_ifmi_insu_subj_amt);
                    itemObj.set_stas = item.Value<string>(YBApiParamConst.set_stas);
                    itemObj.hifp_acct_bala_amt = "";
                    itemObj.fixmedins_name = item.Value<string>(YBApiParamConst.fixmedins_code);

                    // The item is kept only when its qsMonth text equals the requested QsMonth
                    // text. A null on either side becomes "", so an item with no qsMonth matches
                    // only when QsMonth is also null.
                    if (!(itemObj.qsMonth + "" != (dictParam["QsMonth"]?.ToString() ?? "")))
                    {
                        listResult.Add(itemObj);
                    }
                }
                #endregion
            }

            // For the "Y" path, this point is reached only when the f3205 reply contains items.
            return listResult;
        }
    }
}
