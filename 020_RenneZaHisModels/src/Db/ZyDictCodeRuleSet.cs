/*
 * Represents a numbering-rule row on DictionaryModel. Every property is a string stored in the
 * base class under its JSON name, including the start number and the length, so any arithmetic on
 * them needs parsing by the caller. The class has no Id property, and HospitalCode is its only
 * key-like field.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class ZyDictCodeRuleSet : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty("hospital_code")]
        public string HospitalCode
        {
            get
            {
                return GetString("hospital_code");
            }
            set
            {
                SetValue(value, "hospital_code");
            }
        }

        /// <summary>
        /// 前缀规则（门诊院区代码）
        /// </summary>
        [JsonProperty("PREFIX_RULE")]
        public string PrefixRule
        {
            get
            {
                // This key is upper-case PREFIX_RULE, while the other fields use lower-case snake
                // case. The getter, the setter and the JsonProperty attribute must all keep this
                // exact spelling, or the value will not round-trip.
                return GetString("PREFIX_RULE");
            }
            set
            {
                SetValue(value, "PREFIX_RULE");
            }
        }

        /// <summary>
        /// (院区代码-类型名称-编号规则(编号规则),例如:K-护理组-210521054)
        /// </summary>
        [JsonProperty("bian_hao_rule")]
        public string BianHaoRule
        {
            get
            {
                return GetString("bian_hao_rule");
            }
            set
            {
                SetValue(value, "bian_hao_rule");
            }
        }

        /// <summary>
        /// 起始号
        /// </summary>
        [JsonProperty("start_no")]
        public string StartNo
        {
            get
            {
                // StartNo and PrincipalLength are strings, so the setters accept an empty or
                // non-numeric value unchanged, and whoever uses them as numbers must handle a
                // failed parse.
                return GetString("start_no");
            }
            set
            {
                SetValue(value, "start_no");
            }
        }

        /// <summary>
        /// 号码长度
        /// </summary>
        [JsonProperty("principal_length")]
        public string PrincipalLength
        {
            get
            {
                return GetString("principal_length");
            }
            set
            {
                SetValue(value, "principal_length");
            }
        }

        /// <summary>
        /// 0:代表下划线 1:代表短横线 2:代表左斜线 3:无
        /// </summary>
        [JsonProperty("principal_is_fit_zero")]
        public string PrincipalIsFitZero
        {
            get
            {
                // Despite its name, this field is typed as a string and read with GetString, so
                // any code value is stored as text and the setter does not restrict it to the
                // listed codes.
                return GetString("principal_is_fit_zero");
            }
            set
            {
                SetValue(value, "principal_is_fit_zero");
            }
        }
    }
}
