/*
 * Turns insurance-case address strings into per-level entries in a detail dictionary, and also
 * provides a JSON POST helper and a command that opens the multi-campus tab. FormatYbCaseAddress
 * writes keys built from the field name plus a level suffix, either by walking '#'-separated
 * segments through the local address lookup or by matching the AddressRegex pattern. Both paths
 * pass the names through FixAddress, which trims level-specific suffixes before they are stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using log4net;
using Newtonsoft.Json;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.Controls;
using RenneZa.Controls.Component;
using RenneZa.Emr.Main.Fragments.DIP;
using RenneZa.Emr.Models;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        #region 医院自主申报 

        /// <summary>
        /// HTTP_POST请求方法 
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <returns></returns> 
        public static string HttpPost(string url, string data)
        {
            // The body is sent exactly as given, labelled application/json, so callers must pass
            // already-serialized JSON.
            HttpContent httpContent = new StringContent(data);
            httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            using (HttpClient client = new HttpClient())
            {
                // The client waits up to ten minutes for the response.
                client.Timeout = TimeSpan.FromSeconds(600);
                string result = client.PostAsync(new Uri(url), httpContent).Result.Content.ReadAsStringAsync().Result;
                var ret = JsonConvert.DeserializeObject<dynamic>(result);
                // The response must be a JSON object with Code and Message members; any Code other
                // than 200 raises an exception carrying the message and the raw response text.
                if (ret.Code != 200)
                {
                    throw new Exception("调用医保上传接口出错:" + ret.Message?.ToString() + "\r\n" + result);
                }

                // On success only the Message value is returned; the rest of the response is
                // discarded.
                return ret.Message;
            }
        }

        #endregion

        #region 多院区管理

        /// <summary>
        /// 多院区管理
        /// </summary>
        /// <param name="obj"></param>
        private void OnDipManageCommand(object obj)
        {
            // Opens the DIP management fragment in a new tab with this title.
            Fragment.FragmentPushTab(new PatientDIPMgrFgm(), "多院区管理");
        }

        #endregion

        #region  医保上传

        // 解码医保病例数据
        private void FormatYbCaseAddress(string addr, string field, IDictionary<string, object> detail)
        {
            if (string.IsNullOrEmpty(addr)) return;
            // A '#' marks the structured form, where segment position rather than text decides the
            // level.
            if (addr.Contains("#"))
            {
                var sr = addr.Split('#');
                // Segment 0 is looked up as a province, segment 1 as a city, and so on. The level
                // advances once per segment whether or not the lookup found a match.
                var lv = WDAddressLevel.Province;
                for (var i = 0; i < sr.Length; i++)
                {
                    // Segments from index 5 onward are concatenated, with no separator, into the
                    // detail-address key. For "a#b#c#d#e#f#g", "fg" is stored.
                    if (i > 4)
                    {
                        if (!detail.ContainsKey(field + "_详址"))
                            detail[field + "_详址"] = sr[i];
                        else
                            detail[field + "_详址"] = detail[field + "_详址"] + sr[i];
                    }

                    // A segment that the lookup cannot resolve at the current level leaves that
                    // level's key unset.
                    var city = WDAddressBox.FindLocalAddressByName(sr[i], lv);
                    if (city != null)
                    {
                        switch (lv)
                        {
                            case WDAddressLevel.Province:
                                detail[field + "_省"] = FixAddress(lv, city.Name);
                                break;
                            case WDAddressLevel.City:
                                detail[field + "_市"] = FixAddress(lv, city.Name);
                                break;
                            case WDAddressLevel.County:
                                detail[field + "_县"] = FixAddress(lv, city.Name);
                                break;
                            case WDAddressLevel.Town:
                                detail[field + "_镇"] = FixAddress(lv, city.Name);
                                break;
                            case WDAddressLevel.Village:
                                detail[field + "_村"] = FixAddress(lv, city.Name);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                    // Moving down one level for the next segment relies on the enum values being
                    // ordered from province downward.
                    lv = lv + 1; // 每级向下穿透，尝试解码
                }
            }
            else
            {
                // Without '#', the named groups of AddressRegex supply the levels, and each level
                // is written only if its group matched.
                var result = Regex.Match(addr, AddressRegex);
                if (result.Success)
                {
                    if (result.Groups["street"].Success)
                        detail[field + "_镇"] = FixAddress(WDAddressLevel.Town, result.Groups["street"].Value);

                    if (result.Groups["city"].Success)
                        detail[field + "_市"] = FixAddress(WDAddressLevel.City, result.Groups["city"].Value);

                    if (result.Groups["prov"].Success)
                        detail[field + "_省"] = FixAddress(WDAddressLevel.Province, result.Groups["prov"].Value);

                    // District and village values are stored as matched, without suffix trimming.
                    if (result.Groups["district"].Success)
                        detail[field + "_县"] = result.Groups["district"].Value;

                    if (result.Groups["village"].Success)
                        detail[field + "_村"] = result.Groups["village"].Value;
                }
            }
        }

        /// <summary>
        /// Strips one trailing administrative suffix per call based on the level; null or empty
        /// input is returned unchanged.
        /// </summary>
        private string FixAddress(WDAddressLevel lv, string adr)
        {
            if (string.IsNullOrEmpty(adr)) return adr;

            switch (lv)
            {
                // For example, a province name ending in "省" or "市" loses that last character.
                case WDAddressLevel.Province:
                    if (adr.EndsWith("省")
                        || adr.EndsWith("市"))
                        return adr.Substring(0, adr.Length - 1);
                    break;
                case WDAddressLevel.City:
                    // The three-character "自治州" is checked before the shorter suffixes so that it
                    // is removed whole.
                    if (adr.EndsWith("自治州"))
                        return adr.Substring(0, adr.Length - 3);
                    if (adr.EndsWith("地区"))
                        return adr.Substring(0, adr.Length - 2);
                    if (adr.EndsWith("市")
                        || adr.EndsWith("市辖区"))
                        return adr.Substring(0, adr.Length - 1);
                    break;
                case WDAddressLevel.County:
                    if (adr.EndsWith("垦区")
                        || adr.EndsWith("自治县"))
                        return adr.Substring(0, adr.Length - 3);
                    if (adr.EndsWith("县")
                        || adr.EndsWith("市")
                        || adr.EndsWith("市辖区"))
                        return adr.Substring(0, adr.Length - 1);
                    break;
                case WDAddressLevel.Town:
                case WDAddressLevel.Village:
                case WDAddressLevel.None:
                    // Town, village and unspecified levels are never trimmed.
                    return adr;
                default:
                    throw new ArgumentOutOfRangeException(nameof(lv), lv, null);
            }

            // Names at province, city or county level with no listed suffix fall through and come
            // back unchanged.
            return adr;
        }

        #endregion
    }
}
