/*
 * Exposes a record of numeric, text and date/time definition fields as typed, JSON-serialized
 * properties. All of them are backed by the key-value store inherited from DictionaryModel. Each
 * getter reads its key through a typed helper such as GetLong, GetInt, GetDecimal, GetString or
 * GetBool, and each setter writes that same key with SetValue. IsType and IsEnable are serialized
 * through JavaBoolConvert. Several keys here, such as prec, maxV, normV, DFormat and DLength, do
 * not use the de prefix.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// The range properties MaxValue, MinValue, NormalMaxValue and NormalMinValue are four
    /// independent decimals. Nothing here enforces any order among them, and nothing applies Digits
    /// to them. Code is stored under deID, a key that differs from Id's deId only in letter case.
    /// </summary>
    public class DictDeDateNumberText : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// The getter and setter share the key deId, so a long set here is the value GetLong later
        /// reads back.
        /// </summary>
        [JsonProperty]
        public long Id { get { return GetLong("deId"); } set { SetValue(value, "deId"); } }

        /// <summary>
        /// Pid lives under deSuper, independent of Id's deId; setting either leaves the other
        /// untouched.
        /// </summary>
        [JsonProperty]
        public long Pid { get { return GetLong("deSuper"); } set { SetValue(value, "deSuper"); } }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name { get { return GetString("deName"); } set { SetValue(value, "deName"); } }

        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode { get { return GetString("dePyCode"); } set { SetValue(value, "dePyCode"); } }

        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode { get { return GetString("deWbCode"); } set { SetValue(value, "deWbCode"); } }

        /// <summary>
        /// 标准编码
        /// </summary>
        [JsonProperty]
        public string StandardCode { get { return GetString("deStand"); } set { SetValue(value, "deStand"); } }

        /// <summary>
        /// HOSP_CODE+deType+deId
        /// </summary>
        [JsonProperty]
        public string Code { get { return GetString("deID"); } set { SetValue(value, "deID"); } }

        /// <summary>
        /// 状态/分组/父节点
        /// </summary>
        [JsonProperty]
        public int Idx { get { return GetInt("deIdx"); } set { SetValue(value, "deIdx"); } }

        /// <summary>
        /// 精度
        /// </summary>
        [JsonProperty]
        public int Digits { get { return GetInt("prec"); } set { SetValue(value, "prec"); } }

        /// <summary>
        /// 最大值
        /// </summary>
        [JsonProperty]
        public decimal MaxValue { get { return GetDecimal("maxV"); } set { SetValue(value, "maxV"); } }

        /// <summary>
        /// 最小值
        /// </summary>
        [JsonProperty]
        public decimal MinValue { get { return GetDecimal("minV"); } set { SetValue(value, "minV"); } }

        /// <summary>
        /// 正常最大值
        /// </summary>
        [JsonProperty]
        
        public decimal NormalMaxValue { get { return GetDecimal("normV"); } set { SetValue(value, "normV"); } }

        /// <summary>
        /// 正常最小值
        /// </summary>
        [JsonProperty]
        
        public decimal NormalMinValue { get { return GetDecimal("normLv"); } set { SetValue(value, "normLv"); } }

        /// <summary>
        /// 是否是分组
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsType { get { return GetBool("deKind"); } set { SetValue(value, "deKind"); } }

        /// <summary>
        /// 是否启用
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsEnable { get { return GetBool("deEnable"); } set { SetValue(value, "deEnable"); } }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get { return GetString("deRemark"); } set { SetValue(value, "deRemark"); } }

        /// <summary>
        /// 表示输出格式
        /// </summary>
        [JsonProperty]
        public string Format { get { return GetString("DFormat"); } set { SetValue(value, "DFormat"); } }

        /// <summary>
        /// 字段长度/日期时间长度/类型
        /// </summary>
        [JsonProperty]
        public int Length { get { return GetInt("DLength"); } set { SetValue(value, "DLength"); } }

        /// <summary>
        /// 种类，数字(0)、文本(1)、日期时间(2)
        /// </summary>
        [JsonProperty]
        public int Kind { get { return GetInt("deKindType"); } set { SetValue(value, "deKindType"); } }

        /// <summary>
        /// 定义场所代码，区分不同医疗机构的数据源
        /// </summary>
        [JsonProperty]
        public string HospCode { get { return GetString("deCode"); } set { SetValue(value, "deCode"); } }

        /// <summary>
        /// Forwards to the base constructor and seeds no keys. Until a setter runs, each getter
        /// yields whatever its base helper returns for an absent key.
        /// </summary>
        public DictDeDateNumberText()
            :base()
        {
        }
    }
}
