/*
 * Helper methods for the Guizhou insurance plug. InitHospLv calls the hospital-level query service
 * and caches three level values in instance fields. The other helpers turn codes into values the
 * plug uses: area types into an out-of-area flag, person types into baseline categories,
 * insured-place division codes into readable names, and reconciliation codes into result text.
 * FindInputParamsFields picks out the input fields named in a service error message.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InitHospLv()
        {
            // The request body is wrapped under "inputParam", with org_code taken from the current
            // HIS organisation and prod_code sent as null.
            Dictionary<string, object> param = new Dictionary<string, object>();
            Dictionary<string, object> datas = new Dictionary<string, object>();
            datas["org_code"] = RenneZa.His.Common.His.his.PointOrgCode;
            datas["prod_code"] = null;
            param["inputParam"] = datas;
            string message = null;
            // CallService reports failure by returning an exception and passes the response text
            // back through message, so the exception must be checked before message is parsed.
            YBException ex = CallService(context, GuiZhouServiceMapping.HOSP_LV_QUERY.Key,
                GuiZhouServiceMapping.HOSP_LV_QUERY.Value, param, ref message);
            if (ex != null)
            {
                throw ex;
            }

            JObject jObject = (JObject)JsonConvert.DeserializeObject(message);
            // All three level values are read from the "respond" object and stored in fields for
            // later use.
            JToken datas3 = jObject.Value<JObject>("respond");
            hosp_lv = datas3.Value<string>("hosplv");
            lmtpric_hosp_lv = datas3.Value<string>("lmtpric_hosp_lv");
            dedc_hosp_lv = datas3.Value<string>("dedc_hosp_lv");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool IsYdPatient(string areaType)
        {
            // Only codes "1" and "2" count as out-of-area; null or any other code gives false.
            return "2".Equals(areaType) || "1".Equals(areaType);//2市外 1省外
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string YdPsnTypeToBaseLine(string psnType)
        {
            // Several source codes share one baseline code, for example 310, 311, 312 and 600 all
            // give "2".
            switch (psnType)
            {
                case "201"://离休 => 离休
                    return "1";
                case "310"://在职 => 在职
                case "311"://退休1 => 退休
                case "312"://退休2 => 退休
                    return "2"; 
                case "390"://其他 => 其他
                    return "9";
                case "403"://离休老红军 老伤残
                case "400"://老伤残人员 老伤残
                case "409"://老伤残人员长期护理保险 老伤残
                    return "4";
                case "590"://职工协议待遇
                    return "5";
                case "600"://公务员 职工
                    return "2";
            }
            // Unlisted or null person types fall back to "9", the same as 390.
            return "9";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetInsuplcAdmdvsName(string insuplcAdmdvs)
        {
            string temp = "";
            // Codes starting with "Y" and codes ending in "00000" get no prefix. A null code fails
            // here on Length, so callers must pass a value.
            if (insuplcAdmdvs.Length > 2 && !insuplcAdmdvs.EndsWith("00000") && !insuplcAdmdvs.StartsWith("Y"))
            {
                string i2 = insuplcAdmdvs.Substring(0, 2) + "0000";//省
                string i4 = insuplcAdmdvs.Substring(0, 4) + "00";//市
                // For "123456" neither test holds, so temp becomes the names of "120000" and
                // "123400". A code ending in "0000" or "00" gets only the name of the first level.
                if (insuplcAdmdvs.EndsWith("0000") || insuplcAdmdvs.Equals(i4))
                {
                    temp = YBInsuplcMap.InsuplcMap.ContainsKey(i2) ? YBInsuplcMap.InsuplcMap[i2] : "";
                }
                else
                {
                    temp = YBInsuplcMap.InsuplcMap.ContainsKey(i2) ? YBInsuplcMap.InsuplcMap[i2] : "";
                    temp += YBInsuplcMap.InsuplcMap.ContainsKey(i4) ? YBInsuplcMap.InsuplcMap[i4] : "";
                }
            }
            insuplcAdmdvs = insuplcAdmdvs.StartsWith("Y") ? "贵州" : (YBInsuplcMap.InsuplcMap.ContainsKey(insuplcAdmdvs) ? YBInsuplcMap.InsuplcMap[insuplcAdmdvs] : insuplcAdmdvs);
            // This check keeps a name from repeating. For a code like "120000", temp and the
            // looked-up name are the same entry, so the name is returned once.
            if (!string.Equals(insuplcAdmdvs, temp))
            {
                return temp + insuplcAdmdvs;
            }
            return insuplcAdmdvs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetDuiZhangResult(string code)
        {
            if (string.Equals(code, "1"))
            {
                return "对账成功";
            }
            else if (string.Equals(code, "2"))
            {
                return "账目不平";
            }
            else if (string.Equals(code, "3"))
            {
                return "对账未完成";
            }
            else if (string.Equals(code, "5"))
            {
                return "对账文件已拒绝";
            }
            // Any code other than 1, 2, 3 or 5, including null, gives an empty string.
            return "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FindInputParamsFields(string err_msg)
        {
            if (String.IsNullOrEmpty(err_msg))
            {
                return "";
            }
            string result = "";
            // Each entry whose key appears in the message adds ",value", so the result follows the
            // collection's order.
            foreach (var f in ServiceInputParamFields)
            {
                if (err_msg.Contains(f.Key))
                {
                    result += string.Format(@",{0}", f.Value);
                }
            }
            // This drops the leading comma, so two matches give "a,b".
            result = result.Length > 0 ? result.Substring(1, result.Length - 1) : result;
            return result;
        }
    }
}
