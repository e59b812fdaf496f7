/*
 * Fills the dynamic case record of a cost-detail upload request in place, and may also convert its
 * codes to insurance dictionary codes. It derives two fund amounts from rate properties and copies
 * other amounts from the cost properties. It fills birth date and age from the identity number. It
 * then reads the settlement JSON into a pay map keyed by mapped operation codes. When
 * NeedConvertDict is set, it rewrites the listed fields through GetFieldValueByKey, maps the
 * insurance category through YBInsuplcMap and clears the invoice fields. CaseInfo is written both
 * as a dynamic object and as an IDictionary<string, object>, so the two views share the same
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Util;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using RenneZa.Emr.Models;
using System.Xml.XPath;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using log4net;
using RenneZa.His.YiBao;
using RenneZa.His.Models;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildCaseCostDetail4101(YBUploadCostDetail detail)
        {
            if (detail == null)
            {
                throw new Exception("传入的上传请求无效");
            }

            // CaseInfo is used as a dynamic object here and later cast to IDictionary<string,
            // object>, so every field set below must be a key of that dictionary.
            dynamic caseInfo = detail.CaseInfo;
            var zyYbCostProperty = detail.YBCostProperties;
            // gwyylbzByte must be set before the conversion block, which tests and then maps this
            // raw value.
            caseInfo.gwyylbzByte = detail.YBProperties["xiaoJi"];
            //医保统筹基金支付金额
            if (zyYbCostProperty.ContainsKey("参保人实际报销比例"))
            {
                 if(! string.IsNullOrEmpty(zyYbCostProperty["参保人实际报销比例"]?.ToString()))
                {
                    if (decimal.TryParse(zyYbCostProperty["参保人实际报销比例"].ToString(), out decimal reimRate))
                    {
                        if (zyYbCostProperty.ContainsKey("医保统筹基金支付比例"))
                        {
                            if (! string.IsNullOrEmpty(zyYbCostProperty["医保统筹基金支付比例"]?.ToString()))
                            { 
                                if(decimal.TryParse(zyYbCostProperty["医保统筹基金支付比例"].ToString(), out decimal avgSumAmt)) 
                                {
                                    // jjzfje is set only when both rates are present, non-empty
                                    // and parse as decimals; otherwise it keeps its earlier value.
                                    // For example, 0.9 and 0.6 give 0.3.
                                    caseInfo.jjzfje = reimRate - avgSumAmt;
                                }
                            }
                        }
                    }
                }
            }

            //大额基金支付金额
            if (zyYbCostProperty.ContainsKey("大额统筹基金支付比例"))
            {
                if (!string.IsNullOrEmpty(zyYbCostProperty["大额统筹基金支付比例"]?.ToString()))
                {
                    if (decimal.TryParse(zyYbCostProperty["大额统筹基金支付比例"].ToString(), out decimal dejjzf))
                    {
                        if (zyYbCostProperty.ContainsKey("参保人实际报销比例"))
                        {
                            if (!string.IsNullOrEmpty(zyYbCostProperty["参保人实际报销比例"]?.ToString()))
                            {
                                if (decimal.TryParse(zyYbCostProperty["参保人实际报销比例"].ToString(), out decimal avgSumAmt))
                                {
                                    // Uses the same all-or-nothing parsing as the fund amount
                                    // above, with the operands the other way round: 大额统筹基金支付比例 0.5
                                    // minus 参保人实际报销比例 0.3 gives 0.2.
                                    caseInfo.dejjzfje = dejjzf - avgSumAmt;
                                }
                            }
                        }
                    }
                }
            }
            caseInfo.dzje = "";

            // Birth date and age are derived only when an identity number is present; otherwise
            // csrq and nl keep their earlier values.
            if (!string.IsNullOrEmpty(caseInfo.zjhm))
            {
                caseInfo.csrq = GetBirthdayByIdNo(caseInfo.zjhm);
                caseInfo.nl = GetAgeByIdNo(caseInfo.zjhm);
            }

            //个人现金支付金额
            caseInfo.xjzfje = zyYbCostProperty["个人账户自付现金额"];
            //个人自负金额
            caseInfo.zfje = zyYbCostProperty["本地自费部分"];
            //自理金额
            caseInfo.zlje = zyYbCostProperty["转院自付费用"];

            //全自费金额
            caseInfo.qzfje = zyYbCostProperty["符合起付线的费用"];
            //超自付额
            caseInfo.cefje = zyYbCostProperty["医院负担费用"];

            //统筹以上合规费用
            caseInfo.tcsybfgylhgfy = zyYbCostProperty["统筹以上合规费用"];

            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The inpatient settlement list is used whenever it is non-null, even if it has no
            // "311001" entry. The outpatient list is read only when the inpatient list is null.
            var res = detail.ZyYBJieSuanProperties != null ? detail.ZyYBJieSuanProperties.Find(x => x.Key == "311001")?.Value : detail.MzYBJieSuanProperties.Find(x => x.Key == "311001")?.Value;
            if (!string.IsNullOrEmpty(res))
            {
                // The value is expected to be a JSON array of objects, each with MedicareOperate
                // and JJZFFY.
                var dicObj = JsonConvert.DeserializeObject<JArray>(res);
                foreach (var jj in dicObj)
                {
                    
                    //要上传的医保的代码 和对应的名称
                    var key = GetFieldValueByKey("MedicareOperate", jj.Value<string>("MedicareOperate"));
                    // The operation code is mapped through the MedicareOperate dictionary. If two
                    // entries map to the same key, the later JJZFFY overwrites the earlier one.
                    dic[key] = jj.Value<string>("JJZFFY");
                    //如果是统筹金支付信息
                    if ("311001".Equals(jj.Value<string>("MedicareOperate")))
                    {
                        //统筹基金支付金额
                        caseInfo.tcjjzfje = jj.Value<string>("JJZFFY");
                    }
                    else if("310001".Equals(jj.Value<string>("MedicareOperate")))
                    {
                        // Only codes 311001 and 310001 set case fields; every other code reaches
                        // the pay map alone.
                        caseInfo.qfjfy = jj.Value<string>("JJZFFY");
                    }
                }
            }

            // PayMap is replaced even when no settlement JSON was found, leaving it as an empty
            // dictionary.
            detail.PayMap = dic;
            if (detail.NeedConvertDict)
            {

                // An entry with a colon names the case field before it and the dictionary after
                // it. A plain entry uses one name for both.
                HashSet<string> covertCodeSet = new HashSet<string> { "jbdmdiagcode", "jzjlgmfl", "zfybzflcode", "GYLx", "zyjzjlcode", "jzfsbycode", "pzlycode", "jzlx", "jsflbcode"
                    , "zzlx:zzjscode" };
                var realcs = (IDictionary<string, object>)detail.CaseInfo;
                //逐个对比
                foreach (var item in covertCodeSet)
                {
                    // Case fields are looked up by the uppercased name. For example,
                    // "zzlx:zzjscode" reads field "ZZLX" through dictionary "zzjscode", and "jzlx"
                    // reads "JZLX" through "jzlx".
                    string realKey = item.ToUpper();
                    string codeDictionaryKey = item;
                    //需要转换的map中的key，是本地字段的key:医保对照字典的key
                    if (item.Contains(":"))
                    {
                        var keys = item.Split(':');
                        realKey = keys[0].ToUpper();
                        codeDictionaryKey = keys[1];
                    }
                    if (realcs.ContainsKey(realKey))
                    {
                        if (!string.IsNullOrEmpty(realcs[realKey]?.ToString()))
                        {
                            // Only non-empty values are converted, and each is overwritten in
                            // place with its dictionary value.
                            realcs[realKey] = GetFieldValueByKey(codeDictionaryKey, realcs[realKey]?.ToString());
                        }
                    }

                }

                //医保类别转换
                if (!string.IsNullOrEmpty(realcs["gwyylbzByte"]?.ToString()))
                {
                    // The value "1" and the codes 23, 24 and 25 set jhzbzk and blank both
                    // department fields. The semicolon delimiters stop "2" from matching inside
                    // "23".
                    if (realcs["gwyylbzByte"].Equals("1"))
                    {
                        realcs["jhzbzk"] = "新农合报销";
                        realcs["mzjzjzks"] = "";
                        realcs["zycyks"] = "";
                    }
                    else if (";23;24;25;".Contains(";" + realcs["gwyylbzByte"].ToString() + ";"))
                    {
                        realcs["jhzbzk"] = "商业保险报销";
                        realcs["mzjzjzks"] = "";
                        realcs["zycyks"] = "";
                    }

                    // The category is mapped only after the checks above, because they compare the
                    // unmapped value.
                    realcs["gwyylbzByte"] = RenneZa.His.YiBao.Util.YBInsuplcMap.InsuplcMap[realcs["gwyylbzByte"].ToString()];
                }

                // Unless the electronic invoice parameter is exactly "Y", both invoice fields are
                // blanked.
                if (!string.Equals(HisUtils.GetElectronicInvoiceParam(), "Y"))
                {
                    realcs["eletronicPrescriptionNo"] = "";
                    realcs["hospitalBillno"] = "";
                }
            }
        }
    }
}
