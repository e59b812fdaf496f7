/*
 * Describes one treatment item for pricing: its code, name, lookup codes, fare type, finance
 * category, unit, a base price and four regional prices. Every property wraps an entry in the
 * DictionaryModel store. It reads with a typed getter or GetValue and writes with SetValue under a
 * key spelled like the property, so the dictionary is the only place values live. JsonProperty
 * marks each property for Newtonsoft serialization.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 诊疗名称
    /// </summary>
    public class BaseZhenLiao : DictionaryModel
    {

        /// <summary>
        /// 诊疗编码
        /// </summary>
        [JsonProperty]
        public string ZlCode
        {
            get { return GetString("ZlCode"); }
            set { SetValue(value, "ZlCode"); }
        }

        /// <summary>
        /// 诊疗名称
        /// </summary>
        [JsonProperty]
        public string ZlName
        {
            get { return GetString("ZlName"); }
            set { SetValue(value, "ZlName"); }
        }

        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string SpellCode
        {
            // SpellCode and WubiCode are stored independently of each other and of ZlName. Nothing
            // here derives them, so callers must set them.
            get { return GetString("SpellCode"); }
            set { SetValue(value, "SpellCode"); }
        }

        /// <summary>
        /// 计价方式
        /// </summary>
        [JsonProperty]
        public int FareType
        {
            // FareType is read through GetInt, so the property stays a non-nullable int. For an
            // entry that was never set, callers get whatever GetInt returns rather than null.
            get { return GetInt("FareType"); }
            set { SetValue(value, "FareType"); }
        }

        /// <summary>
        /// 列表类型
        /// </summary>
        [JsonProperty]
        public string FinanceType
        {
            get { return GetString("FinanceType"); }
            set { SetValue(value, "FinanceType"); }
        }

        /// <summary>
        /// 单价
        /// </summary>
        [JsonProperty]
        public Decimal? Price
        {
            // Price goes through GetValue and a cast to Decimal? instead of a typed getter, so an
            // unset price can come back as null. When GetValue hands back a boxed object, the cast
            // succeeds only for a decimal or null.
            get { return (Decimal?)GetValue("Price"); }
            set { SetValue(value, "Price"); }
        }

        /// <summary>
        /// 审批字号
        /// </summary>
        [JsonProperty]
        public string ApprovalNumber
        {
            get { return GetString("ApprovalNumber"); }
            set { SetValue(value, "ApprovalNumber"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }

        /// <summary>
        /// 核心制度类型
        /// </summary>
        [JsonProperty]
        public int CoreType
        {
            // CoreType follows the same int pattern as FareType. BaseZhenLiaoYbRelation has a
            // CoreType with the same type and key name.
            get { return GetInt("CoreType"); }
            set { SetValue(value, "CoreType"); }
        }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty]
        public string Unit
        {
            get { return GetString("Unit"); }
            set { SetValue(value, "Unit"); }
        }

        /// <summary>
        /// 五笔|零售码
        /// </summary>
        [JsonProperty]
        public string WubiCode
        {
            get { return GetString("WubiCode"); }
            set { SetValue(value, "WubiCode"); }
        }

        /// <summary>
        /// 省级价
        /// </summary>
        [JsonProperty]
        public Nullable<decimal> ShengJia
        {
            // The four regional prices ShengJia, ShiJia, XianJia and QuJia follow the Price
            // pattern: nullable decimals read by casting GetValue, each under its own key. No rule
            // in this class ties them to Price or to each other.
            get { return (Nullable<decimal>)GetValue("ShengJia"); }
            set { SetValue(value, "ShengJia"); }
        }

        /// <summary>
        /// 市级价
        /// </summary>
        [JsonProperty]
        public Nullable<decimal> ShiJia
        {
            get { return (Nullable<decimal>)GetValue("ShiJia"); }
            set { SetValue(value, "ShiJia"); }
        }

        /// <summary>
        /// 县级价
        /// </summary>
        [JsonProperty]
        public Nullable<decimal> XianJia
        {
            get { return (Nullable<decimal>)GetValue("XianJia"); }
            set { SetValue(value, "XianJia"); }
        }

        /// <summary>
        /// 区级价
        /// </summary>
        [JsonProperty]
        public Nullable<decimal> QuJia
        {
            get { return (Nullable<decimal>)GetValue("QuJia"); }
            set { SetValue(value, "QuJia"); }
        }
        
    }
}
