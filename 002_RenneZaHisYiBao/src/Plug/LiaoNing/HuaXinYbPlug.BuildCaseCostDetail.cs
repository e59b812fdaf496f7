/*
 * Fills in a cost-upload record's case info for this insurance plug, reading settlement data that
 * is already attached to the detail. It sets the insurance type, level and code, then parses a
 * JSON payment breakdown into a fee-type-to-amount map stored as PayMap. When dictionary
 * conversion is requested, it rewrites selected case fields through code lookups and maps
 * INSURTYPE via YBInsuplcMap. The case info is handled both dynamically and as an
 * IDictionary<string, object>, keyed by field name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Interface;
using Newtonsoft.Json;
using  RenneZa.His.YiBao.Util;
using RenneZa.His.Common;
using Newtonsoft.Json.Linq;
namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        public override void BuildCaseCostDetail(YBUploadCostDetail detail)
        {
            if (detail == null)
            {
                throw new Exception("detail is null");
            }

            dynamic nodeCaseInfo = detail.CaseInfo;
            Dictionary<string, string> qsbz = detail.YBCostProperties;
            nodeCaseInfo.INSURTYPE = detail.YBProperties["YBXZ"];
            nodeCaseInfo.INSURLEVEL = "";
            nodeCaseInfo.INSURCODE = GetFieldValueByKey("INSURCODE", nodeCaseInfo.INSURCODE);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Inpatient settlement properties win; outpatient ones are read only when
            // ZyYBJieSuanProperties is null.
            string ybJsxx04 = detail.ZyYBJieSuanProperties != null ? detail.ZyYBJieSuanProperties.Find(o => o.Code == "ybJsxx04").Value : detail.MzYBJieSuanProperties.Find(o => o.Code == "ybJsxx04").Value;
            if (!string.IsNullOrEmpty(ybJsxx04))
            {
                JArray payArray = JsonConvert.DeserializeObject<JArray>(ybJsxx04);
                foreach (var resoult in payArray)
                {
                    // The map key is the converted fee type, so entries converting to the same key
                    // overwrite earlier ones, while the ACCT_PAY check uses the raw type.
                    string KEY = GetFieldValueByKey("YB_FEETYPE", resoult.Value<string>("YB_FEETYPE"));
                    dic[KEY] = resoult.Value<string>("HOS_FEE");
                    if ("ACCT_PAY".Equals(resoult.Value<string>("YB_FEETYPE")))
                    {
                        nodeCaseInfo.ACCT_PAY = resoult.Value<string>("HOS_FEE");
                    }
                }
            }
            // PayMap is assigned even when no JSON was present, leaving it empty.
            detail.PayMap = dic;

            if (detail.NeedConvertDict == true)
            {
                HashSet<string> fields = new HashSet<string>();                    
                fields.Add("GDLX");               
                fields.Add("ZY_OUTWAY");
                fields.Add("MZ_INMODE");
                // A colon splits the case field name from the lookup key, so ENCORIGCARD is
                // converted using YBJGBH; plain entries use one name for both.
                fields.Add("ENCORIGCARD:YBJGBH");

                dynamic nodeCaseInfo2 = nodeCaseInfo;
                IDictionary<string, object> obj = nodeCaseInfo2;
                
                foreach (var field in fields)
                {
                    var key = field.ToUpper();
                    var dict = field;
                    if (field.Contains(":"))
                    {
                        string[] splitString = field.Split(':');
                        key = splitString[0].ToUpper();
                        dict = splitString[1];
                    }
                    if (obj.ContainsKey(key))
                    {
                        // Missing or empty fields are left untouched.
                        if (!string.IsNullOrEmpty(obj[key]?.ToString()))
                        {
                            obj[key] = GetFieldValueByKey(dict, obj[key]?.ToString());
                        }
                    }
                }

                // INSURTYPE was set from YBXZ above, so this holds the raw insurance type unless
                // that value was empty.
                if (!string.IsNullOrEmpty(obj["INSURTYPE"]?.ToString()))
                {
                    obj["INSURTYPE"] = YBInsuplcMap.InsuplcMap[obj["INSURTYPE"].ToString()];
                }
                // Invoice ids are cleared unless the parameter is exactly "False", case-sensitive.
                if (!string.Equals(HisUtils.GetElectronicInvoiceParam(), "False"))
                {
                    obj["INVOICEID"] = "";
                    obj["ELINVOICEID"] = "";
                }
            }
        }
       
    }
}
