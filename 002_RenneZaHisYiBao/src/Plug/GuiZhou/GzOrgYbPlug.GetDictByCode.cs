/*
 * Maps a dictionary code to a lookup table or to connection settings, and picks a reconciliation
 * detail routine by clearing type. GetDictByCode first rewrites some codes to others. It then
 * builds settings from the static URL fields, returns a fixed table, or passes the final code to
 * GetMapByField. Init is called with a new context whenever URL is blank.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Windows;

using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州省国家医保
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// Static, so every instance shares one value. Codes 61 and 62 read it and call Init first
        /// while it is null, empty or whitespace.
        /// </summary>
        private static string URL;
        /// <summary>
        /// When non-empty, codes 61 and 62 emit transfer-mode settings with accessUrl instead of a
        /// plain url entry.
        /// </summary>
        private static string SZ_URL;
        public override Dictionary<string, string> GetDictByCode(string code)
        {
            // 60 becomes 190 here, before any other check runs.
            if (string.Equals(code, "60"))
                code = "190";

            // These rewrites run before the branch chain, so 53 returns the 105 table and 55 the
            // 107 table; for example, 55 becomes 107 and yields {03:1, 02:2}.
            if (string.Equals(code, "53"))
                code = "105";
            if (string.Equals(code, "55"))
                code = "107";
            if (string.Equals(code, "61"))
            {
                #region 设置参数
                Dictionary<string, string> dictionary = new Dictionary<string, string>();

                if (string.IsNullOrWhiteSpace(URL))
                    Init(new YBContext());

                if (!string.IsNullOrEmpty(SZ_URL))
                {
                    dictionary.Add("requestType", "transfer");
                    dictionary.Add("accessUrl", SZ_URL);
                }
                else
                {
                    dictionary.Add("url", URL);
                }
                // The timeout is added in both modes, so 61 returns two or three entries depending
                // on SZ_URL.
                dictionary.Add("timeout", "10000");
                #endregion
                return dictionary;
            }
            if (string.Equals(code, "62"))
            {
                #region 设置参数
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                if (string.IsNullOrWhiteSpace(URL))
                    Init(new YBContext());

                if (!string.IsNullOrEmpty(SZ_URL))
                {
                    dictionary.Add("requestType", "transfer");
                    dictionary.Add("accessUrl", SZ_URL);
                }
                else
                {
                    dictionary.Add("url", URL);
                }

                // Only 62 adds the fun entry; otherwise its settings match those of 61.
                dictionary.Add("fun", "1111");
                dictionary.Add("timeout", "10000");
                #endregion
                return dictionary;
            }
            else
            if (string.Equals(code, "101")
             || string.Equals(code, "190")
             || string.Equals(code, "191"))
                code = "190";
            else
            if (string.Equals(code, "105"))
            {
                return new Dictionary<string, string> { { "0", "0" }, { "1", "1" }, { "2", "2" },
                { "3", "3" } };
            }
            else
            if (string.Equals(code, "107"))
            {
                return new Dictionary<string, string> { { "03", "1" }, { "02", "2" } };
            }
            else
            if (string.Equals(code, "109"))
            {
                return new Dictionary<string, string> { { "11", "1" } };
            }
            else
            if (string.Equals(code, "110"))
            {
                return new Dictionary<string, string> { { "1", "1" } };
            }
            else
            if (string.Equals(code, "113"))
            {
                return new Dictionary<string, string> { { "1", "1" } };
            }
            else
            if (string.Equals(code, "201")
             || string.Equals(code, "204")
             || string.Equals(code, "205")
             || string.Equals(code, "209")
             || string.Equals(code, "210")
             || string.Equals(code, "211")
             || string.Equals(code, "213"))
            {
                // Seven codes share this four-entry table, where each key maps to itself.
                return new Dictionary<string, string> { { "1", "1" }, { "2", "2" }, { "3", "3" },
                { "4", "4" } };
            }
            else
            if (string.Equals(code, "227"))
            {
                return new Dictionary<string, string> { { "1", "1" } };
            }
            else
            if (string.Equals(code, "235"))
            {
                return new Dictionary<string, string> { { "2", "2" } };
            }
            else
            if (string.Equals(code, "245"))
            {
                return new Dictionary<string, string> { { "3", "3" } };
            }
            // Reached by 101, 190, 191 and 60, all rewritten to 190, and by any code not matched
            // above, including null.
            return GetMapByField(code);
        }
        public override List<object> YBDuiZhangDetailQuery(YBDuiZhangParam param, List<object> hisCostDetail)
        {
            // Only a QingSuanType of exactly "1" selects the YD baseline; null, empty or any other
            // value goes to the local baseline. A null param throws before either runs.
            if (string.Equals(param.QingSuanType, "1"))
            {
                return YBDuiZhangYDBaseLine(param, hisCostDetail);
            }
            return YBDuiZhangLocalBaseLine(param, hisCostDetail);
        }
    }
}
