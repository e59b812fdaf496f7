/*
 * Plain data holders marked with Json.NET's JsonProperty attribute. One holds fee totals split by
 * category. The other pairs a DIP group result with its dictionary group record. Neither class has
 * any logic.
 */
using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model.Dip
{
    /// <summary>
    /// Every fee is a nullable decimal, so an amount that was never set stays null rather than
    /// becoming zero.
    /// </summary>
    public class DipFeeCategoryModel
    {
        /// <summary>
        /// 西药费用
        /// </summary>
        [JsonProperty]
        public decimal? xiYaoFee { get; set; }

        /// <summary>
        /// 中成药费用
        /// </summary>
        [JsonProperty]
        public decimal? zhongChengYaoFee { get; set; }

        /// <summary>
        /// 中药费用
        /// </summary>
        [JsonProperty]
        public decimal? zhongYaoFee { get; set; }

        /// <summary>
        /// 诊疗总费用
        /// </summary>
        [JsonProperty]
        public decimal? zhenLiaoFee { get; set; }

        /// <summary>
        /// 耗材总费用
        /// </summary>           
        [JsonProperty]
        public decimal? haoCaiFee { get; set; }
    }

    /// <summary>
    /// Carries the matched DIP result together with its dictionary group entry, so both serialize
    /// as one object.
    /// </summary>
    public class DipGroupResultModel
    {
        /// <summary>
        /// DIP规则类型
        /// </summary>
        [JsonProperty]
        public DipGroupResult DipResult { get; set; }

        /// <summary>
        /// DIP编码
        /// </summary>
        [JsonProperty]
        public GyDictDipGroup DipGroup { get; set; }
    }
}
