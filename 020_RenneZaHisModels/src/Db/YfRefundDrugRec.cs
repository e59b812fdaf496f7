/*
 * Holds one pharmacy drug-return record in the inherited DictionaryModel key-value store. Each
 * property maps to one fixed key and is marked with JsonProperty for Newtonsoft.Json
 * serialization. Quantity, price, money and stock fields are plain stored values: nothing here
 * computes Money from Price and RefundQuantity or checks them against each other. OperateTime is
 * the one property routed through JavaDateTimeConvert.
 */
using RenneZa.Common.Converter;
using System;
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 功能描述 药房退药记录
    /// </summary>
    public class YfRefundDrugRec : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // As in the prescription detail, the store key is the capitalised "ID", not the
            // property name.
            get { return GetLong("ID"); }
            set { SetValue(value, "ID"); }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        [JsonProperty]
        public String BusinessType
        {
            get { return GetString("BusinessType"); }
            set { SetValue(value, "BusinessType"); }
        }

        /// <summary>
        /// 记录号
        /// </summary>
        [JsonProperty]
        public String RecordNo
        {
            get { return GetString("RecordNo"); }
            set { SetValue(value, "RecordNo"); }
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
        /// 药品编码
        /// </summary>
        [JsonProperty]
        public String DrugCode
        {
            get { return GetString("DrugCode"); }
            set { SetValue(value, "DrugCode"); }
        }

        /// <summary>
        /// 药品名称
        /// </summary>
        [JsonProperty]
        public String DrugName
        {
            get { return GetString("DrugName"); }
            set { SetValue(value, "DrugName"); }
        }

        /// <summary>
        /// 药品规格
        /// </summary>
        [JsonProperty]
        public String DrugSpecs
        {
            get { return GetString("DrugSpecs"); }
            set { SetValue(value, "DrugSpecs"); }
        }

        /// <summary>
        /// 药品单位
        /// </summary>
        [JsonProperty]
        public String DrugUnit
        {
            get { return GetString("DrugUnit"); }
            set { SetValue(value, "DrugUnit"); }
        }

        /// <summary>
        /// 已退数量
        /// </summary>
        [JsonProperty]
        public long? RefundQuantity
        {
            // A boxed int under "RefundQuantity" reads back as null, because `as long?` unboxes
            // only a boxed long.
            get { return GetValue("RefundQuantity") as long?; }
            set { SetValue(value, "RefundQuantity"); }
        }

        /// <summary>
        /// 药品单价
        /// </summary>
        [JsonProperty]
        public decimal? Price
        {
            // Only a boxed decimal is returned. Any other stored numeric type gives null.
            get { return GetValue("Price") as decimal?; }
            set { SetValue(value, "Price"); }
        }

        /// <summary>
        /// 药品金额
        /// </summary>
        [JsonProperty]
        public decimal? Money
        {
            // Money is stored as given and is not derived from Price and RefundQuantity here.
            get { return GetValue("Money") as decimal?; }
            set { SetValue(value, "Money"); }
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
        /// 操作时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateTime
        {
            // JSON conversion for this property goes through JavaDateTimeConvert. The getter
            // yields null unless the store holds a DateTime.
            get { return GetValue("OperateTime") as DateTime?; }
            set { SetValue(value, "OperateTime"); }
        }

        /// <summary>
        /// 库存ID
        /// </summary>
        [JsonProperty]
        public long? DrugStockId
        {
            // This has the same key name and type as DrugStockId in YfPrescriptionDetail, but
            // nothing in this class links or checks the two.
            get { return GetValue("DrugStockId") as long?; }
            set { SetValue(value, "DrugStockId"); }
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
    }
}
