/*
 * Holds the outcome of grouping one visit: group identity, point and factor values, fees, profit
 * or loss, ratio, surgery and diagnosis codes, and grouping times. Every property reads and writes
 * the inherited DictionaryModel store under a key spelled the same as the property. Numeric values
 * are nullable decimals unboxed from GetValue, and the two times are DateTime? values read and
 * written in JSON through JavaDateTimeConvert. A caller builds an instance, then fills it through
 * the setters, either directly or by letting Newtonsoft.Json populate the JsonProperty-marked
 * members.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Helper;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Flag and category fields such as RatioType, HasSurgery, GroupType and AreaType are strings,
    /// so checks must compare against string literals like "1" or "M2", not numbers. The decimal
    /// and DateTime getters cast the stored object by unboxing, so the value under each key must be
    /// null or a boxed value of exactly that type. For example, TotalFee set to 100m reads back as
    /// 100, but a boxed double or a date string placed under "TotalFee" or "GroupTime" by other
    /// code would throw InvalidCastException on read. PaymentStandard, TotalFee and ProfitLoss are
    /// stored independently, and nothing here derives one from the others.
    /// </summary>
    public class DipGroupResult : DictionaryModel
    {
        /// <summary>
        /// 医疗机构编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }

        /// <summary>
        /// 就诊登记号
        /// </summary>
        [JsonProperty]
        public string RegisterId { get => GetString("RegisterId"); set => SetValue(value, "RegisterId"); }

        /// <summary>
        /// DIP分组ID
        /// </summary>
        [JsonProperty]
        public string GroupId { get => GetString("GroupId"); set => SetValue(value, "GroupId"); }

        /// <summary>
        /// DIP组编码
        /// </summary>
        [JsonProperty]
        public string GroupCode { get => GetString("GroupCode"); set => SetValue(value, "GroupCode"); }

        /// <summary>
        /// DIP组名称
        /// </summary>
        [JsonProperty]
        public string GroupName { get => GetString("GroupName"); set => SetValue(value, "GroupName"); }

        /// <summary>
        /// 分值
        /// </summary>
        [JsonProperty]
        public decimal? PointValue { get => (decimal?)GetValue("PointValue"); set => SetValue(value, "PointValue"); }

        /// <summary>
        /// 医院分担系数
        /// </summary>
        [JsonProperty]
        public decimal? HospitalFactor { get => (decimal?)GetValue("HospitalFactor"); set => SetValue(value, "HospitalFactor"); }

        /// <summary>
        /// 结算点数
        /// </summary>
        [JsonProperty]
        public decimal? SettlementPoint { get => (decimal?)GetValue("SettlementPoint"); set => SetValue(value, "SettlementPoint"); }

        /// <summary>
        /// 支付标准
        /// </summary>
        [JsonProperty]
        public decimal? PaymentStandard { get => (decimal?)GetValue("PaymentStandard"); set => SetValue(value, "PaymentStandard"); }

        /// <summary>
        /// 总费用
        /// </summary>
        [JsonProperty]
        public decimal? TotalFee { get => (decimal?)GetValue("TotalFee"); set => SetValue(value, "TotalFee"); }

        /// <summary>
        /// 自费费用
        /// </summary>
        [JsonProperty]
        public decimal? SelfFee { get => (decimal?)GetValue("SelfFee"); set => SetValue(value, "SelfFee"); }

        /// <summary>
        /// 盈亏
        /// </summary>
        [JsonProperty]
        public decimal? ProfitLoss { get => (decimal?)GetValue("ProfitLoss"); set => SetValue(value, "ProfitLoss"); }

        /// <summary>
        /// 比例
        /// </summary>
        [JsonProperty]
        public decimal? Ratio { get => (decimal?)GetValue("Ratio"); set => SetValue(value, "Ratio"); }

        /// <summary>
        /// 比例类型(1：支付标准 2：全国总分值计算 3：医保总结余)
        /// </summary>
        [JsonProperty]
        public string RatioType { get => GetString("RatioType"); set => SetValue(value, "RatioType"); }

        /// <summary>
        /// 是否有手术（1 是  0 否）
        /// </summary>
        [JsonProperty]
        public string HasSurgery { get => GetString("HasSurgery"); set => SetValue(value, "HasSurgery"); }

        /// <summary>
        /// DIP类型（M1 内科合并症或并发症   M2 内科转手术    M3 手术合并症或并发症   M4 转内科   M5 非手术 M6 未定义 M7 其他）
        /// </summary>
        [JsonProperty]
        public string GroupType { get => GetString("GroupType"); set => SetValue(value, "GroupType"); }

        /// <summary>
        /// 主要手术编码
        /// </summary>
        [JsonProperty]
        public string MainSurgeryCode { get => GetString("MainSurgeryCode"); set => SetValue(value, "MainSurgeryCode"); }

        /// <summary>
        /// 主要手术名称
        /// </summary>
        [JsonProperty]
        public string MainSurgeryName { get => GetString("MainSurgeryName"); set => SetValue(value, "MainSurgeryName"); }

        /// <summary>
        /// 次要手术编码
        /// </summary>
        [JsonProperty]
        public string SubSurgeryCode { get => GetString("SubSurgeryCode"); set => SetValue(value, "SubSurgeryCode"); }

        /// <summary>
        /// 次要手术名称
        /// </summary>
        [JsonProperty]
        public string SubSurgeryName { get => GetString("SubSurgeryName"); set => SetValue(value, "SubSurgeryName"); }

        /// <summary>
        /// 主要诊断编码
        /// </summary>
        [JsonProperty]
        public string PrimaryDiagnosisCode { get => GetString("PrimaryDiagnosisCode"); set => SetValue(value, "PrimaryDiagnosisCode"); }

        /// <summary>
        /// 主要诊断名称
        /// </summary>
        [JsonProperty]
        public string PrimaryDiagnosisName { get => GetString("PrimaryDiagnosisName"); set => SetValue(value, "PrimaryDiagnosisName"); }

        /// <summary>
        /// 匹配水平
        /// </summary>
        [JsonProperty]
        public string MatchLevel { get => GetString("MatchLevel"); set => SetValue(value, "MatchLevel"); }

        /// <summary>
        /// 最后一次分组时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? GroupTime { get => (DateTime?)GetValue("GroupTime"); set => SetValue(value, "GroupTime"); }
        /// <summary>
        /// 入组时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? EnterTime { get => (DateTime?)GetValue("EnterTime"); set => SetValue(value, "EnterTime"); }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString("Remark"); set => SetValue(value, "Remark"); }

        /// <summary>
        /// 分组器版本
        /// </summary>
        [JsonProperty]
        public string DipVersion { get => GetString("DipVersion"); set => SetValue(value, "DipVersion"); }

        /// <summary>
        /// 手术级别（I，Ⅱ，Ⅲ）
        /// </summary>
        [JsonProperty]
        public string MainSurgeryType { get => GetString("MainSurgeryType"); set => SetValue(value, "MainSurgeryType"); }

        /// <summary>
        /// 地区类型（0：省会城市   1：非省会城市）
        /// </summary>
        [JsonProperty]
        public string AreaType { get => GetString("AreaType"); set => SetValue(value, "AreaType"); }

        /// <summary>
        /// 险种类型
        /// </summary>
        [JsonProperty]
        public string InsureType { get => GetString("InsureType"); set => SetValue(value, "InsureType"); }

        /// <summary>
        /// This public parameterless constructor is what Newtonsoft.Json uses by default when
        /// deserializing. An incoming JSON object therefore first passes through LoadDefaultValue,
        /// and then each matching property setter calls SetValue with its key, so every JSON field
        /// named like a property lands under that same key.
        /// </summary>
        public DipGroupResult()
        {
            // Because this runs before object initializers and deserializer setters, any value
            // they assign replaces what LoadDefaultValue set for that key, while keys they never
            // touch keep it.
            LoadDefaultValue();
        }
    }
}
