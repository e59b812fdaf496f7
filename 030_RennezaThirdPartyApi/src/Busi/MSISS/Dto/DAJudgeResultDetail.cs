/*
 * Holds one row of a judgement result detail as plain properties, each mapped by its
 * Newtonsoft.Json attribute to a snake_case key such as jrd_id or vola_amt. The object therefore
 * serialises to, and deserialises from, that wire shape with no logic of its own. Every value,
 * including the amount, is held as a string.
 */
using System;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Dto
{
    /// <summary>
    /// The attribute lets attribute-driven .NET serialisers handle instances, while JSON key names
    /// come from each property's own attribute.
    /// </summary>
    [System.SerializableAttribute()]
    public class DAJudgeResultDetail
    {
        /// <summary>
        /// 判定结果明细表主键
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "jrd_id")]
        public string JrdId { get; set; }

        /// <summary>
        /// 人员信息ID
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "patn_id")]
        public string PatnId { get; set; }

        /// <summary>
        /// 就诊ID
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "mdtrt_id")]
        public string mdtrt_id { get; set; }

        /// <summary>
        /// 医嘱ID
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "rx_id")]
        public string RxId { get; set; }

        /// <summary>
        /// 违规项目类型
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "vola_item_type")]
        public string VolaItemType { get; set; }

        /// <summary>
        /// 涉及金额
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "vola_amt")]
        public string VolaAmt { get; set; }
    }
}
