/*
 * Holds one insurance cost line for an outpatient charge as a JSON-serializable record. It pairs
 * the HIS record number with the insurance record number, then the item code, the amounts, the
 * grade and flag codes, a memo and the institution code. No property has a backing field of its
 * own: each getter reads through the base class's GetString or GetValue<decimal?>, and each setter
 * writes through SetValue. Every property is marked with JsonProperty so that Newtonsoft.Json
 * includes it when the record is serialized.
 */
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Amounts are typed decimal? so they can hold null as well as zero. Category and flag fields
    /// such as ChrgitmLv and HiNegoDrugFlag are plain strings, and their setters accept any text,
    /// so the A/B/C and Y/N codes in the summaries are not checked here.
    /// </summary>
    public class YbMzCostDetail : DictionaryModel
    {
        /// <summary>HIS记录流水号（检查单号）</summary>
        [JsonProperty]
        public string HisJslsh { get => GetString(); set => SetValue(value); }
        /// <summary>医保记录流水号</summary>
        [JsonProperty]
        public string YbJslsh { get => GetString(); set => SetValue(value); }
        /// <summary>项目编码</summary>
        [JsonProperty]
        public string ItemSerialNumber { get => GetString(); set => SetValue(value); }
        /// <summary>总金额</summary>
        [JsonProperty]
        public decimal? TotalAmount { get => GetValue<decimal?>(); set => SetValue(value); }
        /// <summary>数量</summary>
        [JsonProperty]
        public decimal? Quantity { get => GetValue<decimal?>(); set => SetValue(value); }
        /// <summary>
        /// Pric is stored like the other amounts. The class never computes PricUplmtAmt from Pric
        /// and Quantity, and never checks TotalAmount against them, so each value must be set on
        /// its own.
        /// </summary>
        [JsonProperty]
        public decimal? Pric { get => GetValue<decimal?>(); set => SetValue(value); }
        /// <summary>按单价计算的总价</summary>
        [JsonProperty]
        public decimal? PricUplmtAmt { get => GetValue<decimal?>(); set => SetValue(value); }
        /// <summary>一次性自付比</summary>
        [JsonProperty]
        public decimal? SelfPayProp { get => GetValue<decimal?>(); set => SetValue(value); }
        /// <summary>全部自费金额</summary>
        [JsonProperty]
        public decimal? FulamtOwnpayAmt { get => GetValue<decimal?>(); set => SetValue(value); }
        /// <summary>超标金额</summary>
        [JsonProperty]
        public decimal? OverlmtAmt { get => GetValue<decimal?>(); set => SetValue(value); }
        /// <summary>先行自付金额</summary>
        [JsonProperty]
        public decimal? PreSelfPayAmt { get => GetValue<decimal?>(); set => SetValue(value); }
        /// <summary>自负金额</summary>
        [JsonProperty]
        public decimal? InscpScpAmt { get => GetValue<decimal?>(); set => SetValue(value); }
        /// <summary>乙类标识
        /// A甲类 B乙类 C丙类</summary>
        [JsonProperty]
        public string ChrgitmLv { get => GetString(); set => SetValue(value); }
        /// <summary>收费项目等级</summary>
        [JsonProperty]
        public string MedChrgitmType { get => GetString(); set => SetValue(value); }
        /// <summary>基本药物标识</summary>
        [JsonProperty]
        public string BasMednFlag { get => GetString(); set => SetValue(value); }
        /// <summary>谈判药标志
        /// ——Y 谈判药； ——N 非谈判药；</summary>
        [JsonProperty]
        public string HiNegoDrugFlag { get => GetString(); set => SetValue(value); }

        /// <summary>儿童用药标识
        /// ——Y 儿童用药； ——N 非儿童用药；</summary>
        [JsonProperty]
        public string ChldMedcFlag { get => GetString(); set => SetValue(value); }

        /// <summary>特殊项目标志 </summary>
        [JsonProperty]
        public string ListSpItemFlag { get => GetString(); set => SetValue(value); }

        /// <summary>限制使用标志</summary>
        [JsonProperty]
        public string LmtUsedFlag { get => GetString(); set => SetValue(value); }

        /// <summary>直接报销标志</summary>
        [JsonProperty]
        public string DrtReimFlag { get => GetString(); set => SetValue(value); }

        /// <summary>备注</summary>
        [JsonProperty]
        public string Memo { get => GetString(); set => SetValue(value); }
        /// <summary>医疗机构经办机构编号  </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString(); set => SetValue(value); }
    }
}
