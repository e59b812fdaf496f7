using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 采购申请单
    ///</summary>
    public class YkPurchaseDetail : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// 采购申请单ID
        ///</summary>
        [JsonProperty]
        public string PurchaseId { get { return GetString("purchase_id"); } set { SetValue(value, "purchase_id"); } }

        /// <summary>
        /// 药品通用代码
        ///</summary>
        [JsonProperty]
        public string DrugCode { get { return GetString("drug_code"); } set { SetValue(value, "drug_code"); } }

        /// <summary>
        /// 采购数量(最小单位)
        ///</summary>
        [JsonProperty]
        public long? Quantity { get { return (long?)GetValue("quantity"); } set { SetValue(value, "quantity"); } }

        /// <summary>
        /// 采购总金额(零售价)
        ///</summary>
        [JsonProperty]
        public long? Money { get { return (long?)GetValue("money"); } set { SetValue(value, "money"); } }

        /// <summary>
        /// 生产批号
        ///</summary>
        [JsonProperty]
        public string ProduceBatchNo { get { return GetString("produce_batch_no"); } set { SetValue(value, "produce_batch_no"); } }

        /// <summary>
        /// 失效日期
        ///</summary>
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? ExpiryDate { get { return (DateTime?)GetValue("expiry_date"); } set { SetValue(value, "expiry_date"); } }

        /// <summary>
        /// 相应备注
        ///</summary>
        [JsonProperty]
        public string ItemRemark { get { return GetString("item_remark"); } set { SetValue(value, "item_remark"); } }

        /// <summary>
        /// 采购单价(采购价)
        ///</summary>
        [JsonProperty]
        public long? UnitPrice { get { return (long?)GetValue("unit_price"); } set { SetValue(value, "unit_price"); } }

        /// <summary>
        /// 序号
        ///</summary>
        [JsonProperty]
        public long? RowNo { get { return (long?)GetValue("row_no"); } set { SetValue(value, "row_no"); } }

        /// <summary>
        /// 零售单价
        ///</summary>
        [JsonProperty]
        public long? RetailPrice { get { return (long?)GetValue("retail_price"); } set { SetValue(value, "retail_price"); } }

        /// <summary>
        /// 药品生产厂家
        ///</summary>
        [JsonProperty]
        public string ProduceUnit { get { return GetString("produce_unit"); } set { SetValue(value, "produce_unit"); } }

        /// <summary>
        /// 药品单位
        ///</summary>
        [JsonProperty]
        public string Unit { get { return GetString("unit"); } set { SetValue(value, "unit"); } }

        /// <summary>
        /// 采购总金额(采购价)
        ///</summary>
        [JsonProperty]
        public long? RetailMoney { get { return (long?)GetValue("retail_money"); } set { SetValue(value, "retail_money"); } }

        /// <summary>
        /// 批准文号
        ///</summary>
        [JsonProperty]
        public string ApprovalNumber { get { return GetString("approval_number"); } set { SetValue(value, "approval_number"); } }

        /// <summary>
        /// 医疗机构代码
        ///</summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString("hospital_code"); } set { SetValue(value, "hospital_code"); } }

        /// <summary>
        /// 生产厂家编号
        ///</summary>
        [JsonProperty]
        public string UnitCode { get { return GetString("unit_code"); } set { SetValue(value, "unit_code"); } }

        /// <summary>
        /// 药房id
        ///</summary>
        [JsonProperty]
        public long? PharmacyId { get { return (long?)GetValue("pharmacy_id"); } set { SetValue(value, "pharmacy_id"); } }

        /// <summary>
        /// 药品产地
        ///</summary>
        [JsonProperty]
        public string OriginPlace { get { return GetString("origin_place"); } set { SetValue(value, "origin_place"); } }
    }
}
