/*
 * Holds one dispensed-prescription line for the pharmacy as a key-value record. Every property
 * reads and writes the inherited DictionaryModel store under a fixed string key, so the object's
 * state lives in that store and not in fields of its own. Each property carries JsonProperty, so
 * Newtonsoft.Json includes it when serializing, and PrescriptTime alone is routed through
 * JavaDateTimeConvert. Nullable numeric getters apply `as` to the stored object, so they yield
 * null when that object is null and also when it is boxed as a different numeric type.
 */
using RenneZa.Common.Converter;
using System;
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 功能描述 药房发药处方明细
    /// </summary>
    public class YfPrescriptionDetail : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // The store key is "ID" in capitals, not the property name "Id", so anything that
            // fills or reads the underlying store directly must use that key.
            get { return GetLong("ID"); }
            set { SetValue(value, "ID"); }
        }

        /// <summary>
        /// 处方号
        /// </summary>
        [JsonProperty]
        public String PrescriptNo
        {
            get { return GetString("PrescriptNo"); }
            set { SetValue(value, "PrescriptNo"); }
        }

        /// <summary>
        /// 签名
        /// </summary>
        [JsonProperty]
        public long? Sign
        {
            // `as long?` only unboxes a boxed long. For example, if the store holds a boxed int 5
            // under "Sign", this getter returns null, not 5. Values written through the setter
            // round-trip because they are stored as long?.
            get { return GetValue("Sign") as long?; }
            set { SetValue(value, "Sign"); }
        }

        /// <summary>
        /// 药品编码
        /// </summary>
        [JsonProperty]
        public String ItemCode
        {
            get { return GetString("ItemCode"); }
            set { SetValue(value, "ItemCode"); }
        }

        /// <summary>
        /// 药品名称
        /// </summary>
        [JsonProperty]
        public String ItemName
        {
            get { return GetString("ItemName"); }
            set { SetValue(value, "ItemName"); }
        }

        /// <summary>
        /// 处方规格
        /// </summary>
        [JsonProperty]
        public String Specs
        {
            get { return GetString("Specs"); }
            set { SetValue(value, "Specs"); }
        }

        /// <summary>
        /// 处方单位
        /// </summary>
        [JsonProperty]
        public String Unit
        {
            get { return GetString("Unit"); }
            set { SetValue(value, "Unit"); }
        }

        /// <summary>
        /// 处方数量
        /// </summary>
        [JsonProperty]
        public float? Quantity
        {
            // Quantity must be stored as a float to be read back. A boxed double 2.5 placed in the
            // store by other means makes this getter return null.
            get { return GetValue("Quantity") as float?; }
            set { SetValue(value, "Quantity"); }
        }

        /// <summary>
        /// 药品单价
        /// </summary>
        [JsonProperty]
        public decimal? Price
        {
            // Only a boxed decimal is read back. A double or float under "Price" gives null here.
            get { return GetValue("Price") as decimal?; }
            set { SetValue(value, "Price"); }
        }

        /// <summary>
        /// 药品金额
        /// </summary>
        [JsonProperty]
        public decimal? Money
        {
            // The setter stores whatever it is given. Nothing in this class derives Money from
            // Price and Quantity, so callers keep the three consistent.
            get { return GetValue("Money") as decimal?; }
            set { SetValue(value, "Money"); }
        }

        /// <summary>
        /// 费用分类ID
        /// </summary>
        [JsonProperty]
        public String CostCategoryId
        {
            get { return GetString("CostCategoryId"); }
            set { SetValue(value, "CostCategoryId"); }
        }

        /// <summary>
        /// 执行状态
        /// </summary>
        [JsonProperty]
        public long? FaDrugStatus
        {
            // Stored and returned as a bare long?; no range or set of allowed status values is
            // checked here.
            get { return GetValue("FaDrugStatus") as long?; }
            set { SetValue(value, "FaDrugStatus"); }
        }

        /// <summary>
        /// 已退数量
        /// </summary>
        [JsonProperty]
        public long? RefundQuantity
        {
            // Held as long?, unlike the float? Quantity, so a value read back here never carries a
            // fractional part.
            get { return GetValue("RefundQuantity") as long?; }
            set { SetValue(value, "RefundQuantity"); }
        }

        /// <summary>
        /// 操作员代码
        /// </summary>
        [JsonProperty]
        public String OperatorId
        {
            get { return GetString("OperatorId"); }
            set { SetValue(value, "OperatorId"); }
        }

        /// <summary>
        /// 库存ID
        /// </summary>
        [JsonProperty]
        public long? DrugStockId
        {
            get { return GetValue("DrugStockId") as long?; }
            set { SetValue(value, "DrugStockId"); }
        }

        /// <summary>
        /// 医保目录名称
        /// </summary>
        [JsonProperty]
        public String YbName
        {
            get { return GetString("YbName"); }
            set { SetValue(value, "YbName"); }
        }

        /// <summary>
        /// 医保目录编码
        /// </summary>
        [JsonProperty]
        public String YbCode
        {
            get { return GetString("YbCode"); }
            set { SetValue(value, "YbCode"); }
        }

        /// <summary>
        /// 剂型代码
        /// </summary>
        [JsonProperty]
        public String DosageForm
        {
            get { return GetString("DosageForm"); }
            set { SetValue(value, "DosageForm"); }
        }

        /// <summary>
        /// 核算科室ID
        /// </summary>
        [JsonProperty]
        public long? HsDeptId
        {
            get { return GetValue("HsDeptId") as long?; }
            set { SetValue(value, "HsDeptId"); }
        }

        /// <summary>
        /// 执行单价(本次退药价格)
        /// </summary>
        [JsonProperty]
        public decimal? ExecUnitPrice
        {
            // ExecUnitPrice is a separate key from Price. Setting one leaves the other unchanged.
            get { return GetValue("ExecUnitPrice") as decimal?; }
            set { SetValue(value, "ExecUnitPrice"); }
        }

        /// <summary>
        /// 处方科室ID
        /// </summary>
        [JsonProperty]
        public long? PrescriptDeptId
        {
            get { return GetValue("PrescriptDeptId") as long?; }
            set { SetValue(value, "PrescriptDeptId"); }
        }

        /// <summary>
        /// 开方医生ID
        /// </summary>
        [JsonProperty]
        public String PrescribeDoctorId
        {
            get { return GetString("PrescribeDoctorId"); }
            set { SetValue(value, "PrescribeDoctorId"); }
        }

        /// <summary>
        /// 开方时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? PrescriptTime
        {
            // JavaDateTimeConvert handles this property during JSON reading and writing. The
            // getter returns null unless the stored object is a DateTime.
            get { return GetValue("PrescriptTime") as DateTime?; }
            set { SetValue(value, "PrescriptTime"); }
        }

        /// <summary>
        /// 机构编码
        /// </summary>
        [JsonProperty]
        public String HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 频次名称
        /// </summary>
        [JsonProperty]
        public String FrequencyName
        {
            get { return GetString("FrequencyName"); }
            set { SetValue(value, "FrequencyName"); }
        }

        /// <summary>
        /// 用法
        /// </summary>
        [JsonProperty]
        public String Usage
        {
            get { return GetString("Usage"); }
            set { SetValue(value, "Usage"); }
        }

        /// <summary>
        /// 用药方法,用法
        /// </summary>
        [JsonProperty]
        public String Dosage
        {
            get { return GetString("Dosage"); }
            set { SetValue(value, "Dosage"); }
        }

        /// <summary>
        /// 付数
        /// </summary>
        [JsonProperty]
        public String FuShu
        {
            // FuShu is kept as a string, so no numeric parsing or conversion happens on read or
            // write.
            get { return GetString("FuShu"); }
            set { SetValue(value, "FuShu"); }
        }
    }
}
