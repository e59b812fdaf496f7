/*
 * Splits one address string into province, city, county, town and village parts and writes them
 * into configured fields of a context dictionary. The string comes from a field of another context
 * dictionary, or from DefaultAddress when that lookup yields null. When SplitChar is set and
 * occurs in the string, parts are taken by position; otherwise the named groups of AddressRegex
 * supply them. Each part whose target field name is set is written, even when empty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BribeFen.TDataWork;
using RenneZa.Common.Constant;
using RenneZa.His.Common;

namespace RenneZa.BribeFen.Fragments.TDataWork.Worker
{
    /// <summary>
    /// 解析字符串地址并填充到地址对象字段的数据工作节点
    /// </summary>
    public class TStringToAddressWorker : ITDataWorker
    {
        /// <summary>
        /// 默认的地址正则表达式
        /// </summary>
        public static readonly string AddressRegex = @"(?<Province>.*?省|.*?自治区|.*?市)(?<City>.{0,6}市|.{0,6}自治州|.{0,6}区)(?<County>.*?区|.{0,4}市|.{0,4}县)?(?<Town>.*?街道|.*?镇|.*?乡)?(?<Village>.*)?";

        [JsonProperty("data_id")]
        public string DataId
        {
            get => GetString("data_id");
            set => SetValue(value, "data_id");
        }

        [JsonProperty("address_data_id")]
        public string AddressDataId
        {
            get => GetString("address_data_id");
            set => SetValue(value, "address_data_id");
        }

        [JsonProperty("address_field")]
        public string AddressField
        {
            get => GetString("address_field");
            set => SetValue(value, "address_field");
        }

        [JsonProperty("province_field")]
        public string ProvinceField
        {
            get => GetString("province_field");
            set => SetValue(value, "province_field");
        }

        [JsonProperty("city_field")]
        public string CityField
        {
            get => GetString("city_field");
            set => SetValue(value, "city_field");
        }

        [JsonProperty("county_field")]
        public string CountyField
        {
            get => GetString("county_field");
            set => SetValue(value, "county_field");
        }

        [JsonProperty("town_field")]
        public string TownField
        {
            get => GetString("town_field");
            set => SetValue(value, "town_field");
        }

        [JsonProperty("village_field")]
        public string VillageField
        {
            get => GetString("village_field");
            set => SetValue(value, "village_field");
        }

        [JsonProperty("split_char")]
        public string SplitChar
        {
            get => GetString("split_char");
            set => SetValue(value, "split_char");
        }

        [JsonProperty("default_address")]
        public string DefaultAddress
        {
            get => GetString("default_address");
            set => SetValue(value, "default_address");
        }

        public override void Run(TDataWorkContext context)
        {
            // Without a target dictionary key there is nowhere to write, so the worker does
            // nothing.
            if (string.IsNullOrEmpty(DataId)) return;
            // 如果没有前置地址对象且没有默认地址字符串，则跳过（据此在卡片有默认地址下可直接解析）
            if ((string.IsNullOrEmpty(AddressDataId) || string.IsNullOrEmpty(AddressField)) && string.IsNullOrEmpty(DefaultAddress)) return;

            var targetData = context[DataId] as IDictionary<string, object>;
            // The default applies only when the source dictionary or its field value is null; an
            // empty-string field value does not fall back and is rejected by the check below.
            string addressStr = (context[AddressDataId] as IDictionary<string, object>)?[AddressField]?.ToString() ?? DefaultAddress;

            // A missing target dictionary, or an entry of another type, also ends the run without
            // changes.
            if (targetData == null || string.IsNullOrEmpty(addressStr)) return;

            string province = "";
            string city = "";
            string county = "";
            string town = "";
            string village = "";

            // 优先处理显式指定的分割符 (例如 '#')
            if (!string.IsNullOrEmpty(SplitChar) && addressStr.Contains(SplitChar))
            {
                // Parts map by position: "A#B#C#D#E#F" with SplitChar "#" gives province A, city
                // B, county C, town D and village "EF", since parts after the fourth are joined
                // without the separator; fewer parts leave the later ones empty.
                var parts = addressStr.Split(new string[] { SplitChar }, StringSplitOptions.None);
                for (int i = 0; i < parts.Length; i++)
                {
                    if (i == 0) province = parts[i];
                    else if (i == 1) city = parts[i];
                    else if (i == 2) county = parts[i];
                    else if (i == 3) town = parts[i];
                    else village += parts[i];
                }
            }
            else
            {
                // 使用正则表达式解析
                var match = Regex.Match(addressStr.Replace("Something ", ""), AddressRegex);
                // Province ends at the first 省, 自治区 or 市; City is up to six characters ending in
                // 市, 自治州 or 区; County and Town are optional; Village takes the rest. A failed
                // match leaves all five parts empty.
                if (match.Success)
                {
                    if (match.Groups["Province"].Success) province = match.Groups["Province"].Value;
                    if (match.Groups["City"].Success) city = match.Groups["City"].Value;
                    if (match.Groups["County"].Success) county = match.Groups["County"].Value;
                    if (match.Groups["Town"].Success) town = match.Groups["Town"].Value;
                    if (match.Groups["Village"].Success) village = match.Groups["Village"].Value;
                }
            }

            // Parts that were not found are written as empty strings, so earlier values in those
            // fields are overwritten.
            if (!string.IsNullOrEmpty(ProvinceField)) targetData[ProvinceField] = province;
            if (!string.IsNullOrEmpty(CityField)) targetData[CityField] = city;
            if (!string.IsNullOrEmpty(CountyField)) targetData[CountyField] = county;
            if (!string.IsNullOrEmpty(TownField)) targetData[TownField] = town;
            if (!string.IsNullOrEmpty(VillageField)) targetData[VillageField] = village;
        }
    }
}
