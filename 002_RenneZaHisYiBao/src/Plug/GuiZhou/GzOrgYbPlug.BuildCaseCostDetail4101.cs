/*
 * Fills in the dynamic case record held by a YBUploadCostDetail, in place, before a 4101 upload.
 * It copies and derives cost fields from YBCostProperties. It turns a JSON payment list from the
 * settlement properties into detail.PayMap. When NeedConvertDict is set, it also rewrites a fixed
 * set of case entries through GetFieldValueByKey and YBInsuplcMap. Nothing is returned, so callers
 * read CaseInfo and PayMap afterwards.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou {
    public partial class GzOrgYbPlug : YBBase {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildCaseCostDetail4101(YBUploadCostDetail detail) {
            // A null detail fails at once with a message from the string table, before any field
            // is touched.
            if (detail == null)
            {
                throw new Exception(StringTable.StringLookup.Lookup(203006));
            }

            // CaseInfo is set through dynamic members here and is later read as
            // IDictionary<string, object>. Both views work on one object, so the values set above
            // the conversion block are the ones it sees.
            dynamic caseInfo = detail.CaseInfo;
            Dictionary<string, string> DicCostProperties = detail.YBCostProperties;
            caseInfo.ZLXMMC = detail.YBProperties[StringTable.StringLookup.Lookup(191254)];
            decimal c, d;
            if (DicCostProperties.ContainsKey(StringTable.StringLookup.Lookup(196910)))
            {
                // ZFY is set only when both amounts are present, non-empty and parse as decimals.
                // Otherwise it keeps its prior value. For example, 100.50 and 20.00 give 80.50.
                if (!string.IsNullOrEmpty(DicCostProperties[StringTable.StringLookup.Lookup(196910)]?.ToString()) && decimal.TryParse(DicCostProperties[StringTable.StringLookup.Lookup(196910)].ToString(), out c) && DicCostProperties.ContainsKey(StringTable.StringLookup.Lookup(197422)))
                {
                    if (!string.IsNullOrEmpty(DicCostProperties[StringTable.StringLookup.Lookup(197422)]?.ToString()) && decimal.TryParse(DicCostProperties[StringTable.StringLookup.Lookup(197422)].ToString(), out d))
                        caseInfo.ZFY = c - d;
                }
            }

            decimal e, f;
            if (DicCostProperties.ContainsKey(StringTable.StringLookup.Lookup(196776)))
            {
                // The subtrahend here uses the same key as the minuend of ZFY above. With the same
                // guards, 150 and 100.50 give ZFFY = 49.50.
                if (!string.IsNullOrEmpty(DicCostProperties[StringTable.StringLookup.Lookup(196776)]?.ToString()) && decimal.TryParse(DicCostProperties[StringTable.StringLookup.Lookup(196776)].ToString(), out e) && DicCostProperties.ContainsKey(StringTable.StringLookup.Lookup(196910)))
                {
                    if (!string.IsNullOrEmpty(DicCostProperties[StringTable.StringLookup.Lookup(196910)]?.ToString()) && decimal.TryParse(DicCostProperties[StringTable.StringLookup.Lookup(196910)].ToString(), out f))
                        caseInfo.ZFFY = e - f;
                }
            }

            caseInfo.HPSL = "";
            // ZLXMID is passed through FormatDateTime and overwritten with the result.
            caseInfo.ZLXMID = FormatDateTime(caseInfo.ZLXMID);
            // The date and date-time forms of ZLJSSJ are derived only when it is non-empty, so an
            // empty value leaves ZLJSRQ and ZLJSSJGS unset.
            if (!string.IsNullOrEmpty(caseInfo.ZLJSSJ))
            {
                caseInfo.ZLJSRQ = FormatDate(caseInfo.ZLJSSJ);
                caseInfo.ZLJSSJGS = FormatDateTime(caseInfo.ZLJSSJ);
            }

            // Unlike the guarded subtractions above, these six plain indexer reads need every key
            // present in YBCostProperties. The string values are copied unparsed.
            caseInfo.CBFJE = DicCostProperties[StringTable.StringLookup.Lookup(197152)];
            caseInfo.PTZFY = DicCostProperties[StringTable.StringLookup.Lookup(197242)];
            caseInfo.ZFYJE23 = DicCostProperties[StringTable.StringLookup.Lookup(197220)];
            caseInfo.MCJBYLZC24 = DicCostProperties[StringTable.StringLookup.Lookup(197172)];
            caseInfo.CSBCYLZC25 = DicCostProperties[StringTable.StringLookup.Lookup(197264)];
            caseInfo.ZFYZCZZ27 = DicCostProperties[StringTable.StringLookup.Lookup(197198)];
            Dictionary<string, string> DicPay = new Dictionary<string, string>();
            // ZyYBJieSuanProperties is used whenever it is non-null; only then is
            // MzYBJieSuanProperties searched. Each list is searched by a different code, and the
            // matching entry's Value holds a JSON array.
            string _payPojo = detail.ZyYBJieSuanProperties != null ? detail.ZyYBJieSuanProperties.Find(x => x.Code.Equals(StringTable.StringLookup.Lookup(198512))).Value : detail.MzYBJieSuanProperties.Find(x => x.Code.Equals(StringTable.StringLookup.Lookup(198524))).Value;
            if (!string.IsNullOrEmpty(_payPojo))
            {
                foreach (var pojo in JsonConvert.DeserializeObject<JArray>(_payPojo))
                {
                    // Each payment entry is keyed by its code translated through
                    // GetFieldValueByKey. If two entries translate to the same key, the later one
                    // overwrites the earlier.
                    string key = GetFieldValueByKey(StringTable.StringLookup.Lookup(132224), pojo.Value<string>(StringTable.StringLookup.Lookup(132224)));
                    DicPay[key] = pojo.Value<string>(StringTable.StringLookup.Lookup(197772));
                    // One specific code also copies its amount into ZLXJZFYBZ on the case record.
                    if (StringTable.StringLookup.Lookup(115288).Equals(pojo.Value<string>(StringTable.StringLookup.Lookup(132224))))
                        caseInfo.ZLXJZFYBZ = pojo.Value<string>(StringTable.StringLookup.Lookup(197772));
                }
            }

            detail.PayMap = DicPay;
            if (detail.NeedConvertDict)
            {
                // Entries in this set may carry a "name:code" form. The name part, upper-cased,
                // selects the case entry, and the code part is the dictionary passed to
                // GetFieldValueByKey.
                HashSet<string> keys = new HashSet<string>();
                keys.Add(StringTable.StringLookup.Lookup(170312));
                keys.Add(StringTable.StringLookup.Lookup(128252));
                keys.Add(StringTable.StringLookup.Lookup(171436));
                keys.Add(StringTable.StringLookup.Lookup(171562));
                keys.Add(StringTable.StringLookup.Lookup(189296));
                keys.Add(StringTable.StringLookup.Lookup(190152));
                keys.Add(StringTable.StringLookup.Lookup(171722));
                keys.Add(StringTable.StringLookup.Lookup(242868));
                keys.Add(StringTable.StringLookup.Lookup(203102));
                keys.Add(StringTable.StringLookup.Lookup(172768));
                IDictionary<string, object> caseDict = detail.CaseInfo;
                foreach (var key in keys)
                {
                    string keyUpper = key.ToUpper();
                    string codeKey = key;
                    if (key.Contains(StringTable.StringLookup.Lookup(203134)))
                    {
                        string[] extractKey = key.Split(':');
                        keyUpper = extractKey[0].ToUpper();
                        codeKey = extractKey[1];
                    }

                    // Only entries that exist with a non-empty value are translated. Absent or
                    // empty ones are left untouched.
                    if (caseDict.ContainsKey(keyUpper))
                    {
                        if (!string.IsNullOrEmpty(caseDict[keyUpper]?.ToString()))
                            caseDict[keyUpper] = GetFieldValueByKey(codeKey, caseDict[keyUpper]?.ToString());
                    }
                }

                if (!string.IsNullOrEmpty(caseDict[StringTable.StringLookup.Lookup(203028)]?.ToString()))
                {
                    // One value sets a fixed marker field and blanks two related fields. Other
                    // values are tested by appending a separator and searching a delimited list,
                    // so only whole items match. Either way, the value is finally replaced through
                    // YBInsuplcMap.
                    if (Equals(StringTable.StringLookup.Lookup(121208), caseDict[StringTable.StringLookup.Lookup(203028)]))
                    {
                        caseDict[StringTable.StringLookup.Lookup(242898)] = StringTable.StringLookup.Lookup(242920);
                        caseDict[StringTable.StringLookup.Lookup(242936)] = "";
                        caseDict[StringTable.StringLookup.Lookup(242950)] = "";
                    }
                    else if (StringTable.StringLookup.Lookup(242974).Contains(caseDict[StringTable.StringLookup.Lookup(203028)].ToString() + StringTable.StringLookup.Lookup(192474)))
                    {
                        caseDict[StringTable.StringLookup.Lookup(242898)] = StringTable.StringLookup.Lookup(243202);
                        caseDict[StringTable.StringLookup.Lookup(242936)] = "";
                        caseDict[StringTable.StringLookup.Lookup(242950)] = "";
                    }

                    caseDict[StringTable.StringLookup.Lookup(203028)] = YBInsuplcMap.InsuplcMap[caseDict[StringTable.StringLookup.Lookup(203028)].ToString()];
                }

                // Unless the electronic-invoice parameter equals the looked-up value, the two
                // invoice-related entries are cleared to empty strings.
                if (!string.Equals(HisUtils.GetElectronicInvoiceParam(), StringTable.StringLookup.Lookup(804)))
                {
                    caseDict[StringTable.StringLookup.Lookup(203140)] = "";
                    caseDict[StringTable.StringLookup.Lookup(203162)] = "";
                }
            }
        }
    }
}
