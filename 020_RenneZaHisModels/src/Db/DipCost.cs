/*
 * Holds one patient's cost breakdown as nullable decimal amounts plus a string code, each kept in
 * the inherited DictionaryModel store under a fixed key. Amounts are read back with an explicit
 * unboxing cast of GetValue's result.
 */
using Newtonsoft.Json;
using RenneZa.Common.Helper;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// (decimal?)GetValue(...) unboxes, so the stored object must be null or a boxed decimal.
    /// Setting Amt = 12.5m stores a boxed decimal that reads back fine, but a double 12.5 written
    /// under "AMT" by other code would throw InvalidCastException on read.
    /// </summary>
    public class DipCost : DictionaryModel
    {
        /// <summary>
        /// This key is "PatientId" in Pascal case while the other keys here are upper case, so code
        /// that reads raw keys must use this exact spelling.
        /// </summary>
        [JsonProperty]
        public long PatientId { get => GetLong("PatientId"); set => SetValue(value, "PatientId"); }

        /// <summary>
        /// O 总费用
        /// </summary>
        [JsonProperty]
        public decimal? Amt { get => (decimal?)GetValue("AMT"); set => SetValue(value, "AMT"); }

        /// <summary>
        /// M 医保费用
        /// </summary>
        [JsonProperty]
        public decimal? ClaaSumfee { get => (decimal?)GetValue("CLAA_SUMFEE"); set => SetValue(value, "CLAA_SUMFEE"); }

        /// <summary>
        /// 本次记账金额
        /// </summary>
        [JsonProperty]
        public decimal? ClabAmt { get => (decimal?)GetValue("CLAB_AMT"); set => SetValue(value, "CLAB_AMT"); }

        /// <summary>
        /// 全自费金额
        /// </summary>
        [JsonProperty]
        public decimal? FulamtOwnpayAmt { get => (decimal?)GetValue("FULAMT_OWNPAY_AMT"); set => SetValue(value, "FULAMT_OWNPAY_AMT"); }

        /// <summary>
        /// 其他
        /// </summary>
        [JsonProperty]
        public decimal? OthAmt { get => (decimal?)GetValue("OTH_AMT"); set => SetValue(value, "OTH_AMT"); }

        /// <summary>
        /// O 险种类型
        /// </summary>
        [JsonProperty]
        public string Code { get => GetString("CODE"); set => SetValue(value, "CODE"); }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DipCost()
        {
            // The only constructor is parameterless, so both new() and JSON deserialization call
            // LoadDefaultValue before any property setter runs.
            LoadDefaultValue();
        }
    }
}
