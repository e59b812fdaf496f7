/*
 * Splits a free-form address into province, city, county, town and village using the named-group
 * pattern PatientBLHomeExportFgmVM.AddressRegex. Parse always returns a new instance, and any part
 * the pattern does not capture stays null.
 */
using System;
using System.Text.RegularExpressions;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 地址信息 (新增)
    /// </summary>
    public class AddressInfo
    {
        
        /// <summary>
        /// 村
        /// </summary>
        public string Village { get; set; }

        /// <summary>
        /// 街道
        /// </summary>
        public string Town { get; set; }

        /// <summary>
        /// 区/县
        /// </summary>
        public string County { get; set; }

        /// <summary>
        /// 市
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// 省份
        /// </summary>
        public string Province { get; set; }

        /// <summary>
        /// 从完整地址解析
        /// </summary>
        public static AddressInfo Parse(string address)
        {
            AddressInfo result = new AddressInfo();

            // Null or empty input gives an instance with all five properties null instead of
            // throwing.
            if (string.IsNullOrEmpty(address))
                return result;

            // 移除国家名称前缀使正则匹配更准确
            address = address.Replace("中华人民共和国", "");

            // Only the first match is used. A group name the pattern does not define reports
            // Success as false, so that property simply stays null.
            var match = Regex.Match(address, PatientBLHomeExportFgmVM.AddressRegex);

            // When nothing matches, the result is the same as for empty input.
            if (match.Success)
            {
                // 提取省份
                if (match.Groups["province"].Success)
                    result.Province = match.Groups["province"].Value;

                // 提取城市
                if (match.Groups["city"].Success)
                    result.City = match.Groups["city"].Value;

                // 提取区/县
                if (match.Groups["county"].Success)
                    result.County = match.Groups["county"].Value;

                // 提取街道
                if (match.Groups["town"].Success)
                    result.Town = match.Groups["town"].Value;

                // 提取村
                if (match.Groups["village"].Success)
                    result.Village = match.Groups["village"].Value;
            }

            return result;
        }
    }
}
