/*
 * Holds one cost line charged to a patient as a DictionaryModel row. Each property maps to an
 * upper-case column key in the base dictionary and is serialized by Newtonsoft.Json through
 * JsonProperty. Unlike the other two records in this namespace, it uses no custom converters,
 * because it has no date or flag columns.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// Cost and Quantity come back as decimal through GetDecimal, while SelfSupportRate is kept as
    /// a string, so any calculation with it must parse it first. FinancialClassId is read by
    /// casting GetValue to int?, which requires the stored entry to be null or a boxed int.
    /// </summary>
    public class PatientCostRec : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id { get { return GetLong("ID"); } set { SetValue(value, "ID"); } }
        /// <summary>
        /// 病人ID
        /// </summary>
        [JsonProperty]
        public long PatientId { get { return GetLong("PATIENT_ID"); } set { SetValue(value, "PATIENT_ID"); } }
        /// <summary>
        /// 费用类型
        /// </summary>
        [JsonProperty]
        public string CostType { get { return GetString("COST_TYPE"); } set { SetValue(value, "COST_TYPE"); } }
        /// <summary>
        /// 费用
        /// </summary>
        [JsonProperty]
        public decimal Cost { get { return GetDecimal("COST"); } set { SetValue(value, "COST"); } }
        /// <summary>
        /// 医疗机构编码
        /// </summary>
        [JsonProperty]
        public string HospCode { get { return GetString("HOSP_CODE"); } set { SetValue(value, "HOSP_CODE"); } }
        /// <summary>
        /// 财务分类ID
        /// </summary>
        [JsonProperty]
        public int? FinancialClassId { get { return (int?)GetValue("FINANCIAL_CLASS_ID"); } set { SetValue(value, "FINANCIAL_CLASS_ID"); } }
        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty]
        public decimal Quantity { get { return GetDecimal("QUANTITY"); } set { SetValue(value, "QUANTITY"); } }
        /// <summary>
        /// 自付标志
        /// </summary>
        [JsonProperty]
        public string SelfSupportFlag { get { return GetString("SELF_SUPPORT_FLAG"); } set { SetValue(value, "SELF_SUPPORT_FLAG"); } }
        /// <summary>
        /// 自付比例
        /// </summary>
        [JsonProperty]
        public string SelfSupportRate { get { return GetString("SELF_SUPPORT_RATE"); } set { SetValue(value, "SELF_SUPPORT_RATE"); } }
        /// <summary>
        /// 费用项目名称
        /// </summary>
        [JsonProperty]
        public string ExpenseItemName { get { return GetString("EXPENSE_ITEM_NAME"); } set { SetValue(value, "EXPENSE_ITEM_NAME"); } }
    }
}
