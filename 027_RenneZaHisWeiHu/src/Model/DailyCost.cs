/*
 * Holds one row of daily cost figures as a serializable model whose properties all read and write
 * the DictionaryModel keyed store. Each property uses its own name as the store key and, through
 * the parameterless JsonProperty attribute, as its JSON name, so the two stay aligned. kind is
 * text; medicalTypeCode, times, reimbursesNum and refundNum are long; every other field is a
 * decimal amount.
 */
namespace RenneZa.His.WeiHu.Model
{
    using Newtonsoft.Json;
    using RenneZa.Common.Model;

    public class DailyCost : DictionaryModel
    {
        /// <summary>
        /// The key string passed to GetString, GetLong, GetDecimal or SetValue must match the
        /// property name; renaming one without the other splits the JSON name from the stored key.
        /// </summary>
        [JsonProperty()]
        public string kind { get => GetString("kind"); set => SetValue(value, "kind"); }
        [JsonProperty()]
        public long medicalTypeCode { get => GetLong("medicalTypeCode"); set => SetValue(value, "medicalTypeCode"); }
        [JsonProperty()]
        public long times { get => GetLong("times"); set => SetValue(value, "times"); }
        [JsonProperty()]
        public decimal settAmount { get => GetDecimal("settAmount"); set => SetValue(value, "settAmount"); }
        [JsonProperty()]
        public decimal totalMoney { get => GetDecimal("totalMoney"); set => SetValue(value, "totalMoney"); }
        [JsonProperty()]
        public decimal settAdvancePayment { get => GetDecimal("settAdvancePayment"); set => SetValue(value, "settAdvancePayment"); }
        [JsonProperty()]
        public decimal totalPrepayment { get => GetDecimal("totalPrepayment"); set => SetValue(value, "totalPrepayment"); }
        [JsonProperty()]
        public decimal ybReimburse { get => GetDecimal("ybReimburse"); set => SetValue(value, "ybReimburse"); }
        [JsonProperty()]
        public decimal ybOtherReimburse { get => GetDecimal("ybOtherReimburse"); set => SetValue(value, "ybOtherReimburse"); }
        [JsonProperty()]
        public decimal ybAccountPay { get => GetDecimal("ybAccountPay"); set => SetValue(value, "ybAccountPay"); }
        [JsonProperty()]
        public long reimbursesNum { get => GetLong("reimbursesNum"); set => SetValue(value, "reimbursesNum"); }
        [JsonProperty()]
        public decimal deposit { get => GetDecimal("deposit"); set => SetValue(value, "deposit"); }
        [JsonProperty()]
        public decimal settRefund { get => GetDecimal("settRefund"); set => SetValue(value, "settRefund"); }
        [JsonProperty()]
        public decimal totalPayable { get => GetDecimal("totalPayable"); set => SetValue(value, "totalPayable"); }
        [JsonProperty()]
        public decimal discountReduction { get => GetDecimal("discountReduction"); set => SetValue(value, "discountReduction"); }
        [JsonProperty()]
        public long refundNum { get => GetLong("refundNum"); set => SetValue(value, "refundNum"); }
        [JsonProperty()]
        public decimal undoSettRefund { get => GetDecimal("undoSettRefund"); set => SetValue(value, "undoSettRefund"); }
        /// <summary>
        /// The fields from posTFare to chequeFare follow the same decimal pattern; a new one is
        /// added by copying a line and keeping the attribute, key string and property name in step.
        /// </summary>
        [JsonProperty()]
        public decimal posTFare { get => GetDecimal("posTFare"); set => SetValue(value, "posTFare"); }
        [JsonProperty()]
        public decimal posFare { get => GetDecimal("posFare"); set => SetValue(value, "posFare"); }
        [JsonProperty()]
        public decimal wxFare { get => GetDecimal("wxFare"); set => SetValue(value, "wxFare"); }
        [JsonProperty()]
        public decimal zfbFare { get => GetDecimal("zfbFare"); set => SetValue(value, "zfbFare"); }
        [JsonProperty()]
        public decimal cashFare { get => GetDecimal("cashFare"); set => SetValue(value, "cashFare"); }
        [JsonProperty()]
        public decimal chequeFare { get => GetDecimal("chequeFare"); set => SetValue(value, "chequeFare"); }
    }
}
