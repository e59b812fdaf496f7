/*
 * Holds one row of the 无账记录表 as a keyed value bag. Each property stores and reads its value under
 * a snake_case column key in the DictionaryModel base, so the key string, not the C# name, decides
 * where a value goes. Non-nullable getters use the typed helpers GetString, GetLong, GetDecimal
 * and GetDateTime. The nullable AuditDate, HcDate and ReturnDept instead cast the raw GetValue
 * result, so the stored object must be exactly a DateTime or long, or null; a boxed value of
 * another type makes the cast throw InvalidCastException. All properties carry JsonProperty for
 * Newtonsoft.Json, and the three date properties also go through JavaDateTimeConvert. Status is a
 * string whose documented values are "0" for pending and "1" for audited.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  WzInStockRec  (无账记录表)
    /// </summary>
    public class WzInStockRec : DictionaryModel
    {
        ///<summary>
        /// id 
        ///</summary>
        [JsonProperty]
        public string Id { set => base.SetValue(value, "id"); get => base.GetString("id"); }


        ///<summary>
        /// 审核日期 
        ///</summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? AuditDate { set => base.SetValue(value, "audit_date"); get => (DateTime?)GetValue("audit_date"); }


        ///<summary>
        /// 入库方式 
        ///</summary>
        [JsonProperty]
        public string StoreInWay { set => base.SetValue(value, "store_in_way"); get => base.GetString("store_in_way"); }


        ///<summary>
        /// 备注 
        ///</summary>
        [JsonProperty]
        public string Remark { set => base.SetValue(value, "remark"); get => base.GetString("remark"); }


        ///<summary>
        /// 审核状态-0为待审核-1为已经审核 
        ///</summary>
        [JsonProperty]
        public string Status { set => base.SetValue(value, "status"); get => base.GetString("status"); }


        ///<summary>
        /// 经办人 
        ///</summary>
        [JsonProperty]
        public string AuthorId { set => base.SetValue(value, "author_id"); get => base.GetString("author_id"); }


        ///<summary>
        /// 审核人 
        ///</summary>
        [JsonProperty]
        public string AuditorId { set => base.SetValue(value, "auditor_id"); get => base.GetString("auditor_id"); }


        ///<summary>
        /// 货位 
        ///</summary>
        [JsonProperty]
        public long StorePlaceId { set => base.SetValue(value, "store_place_id"); get => base.GetLong("store_place_id"); }


        ///<summary>
        /// 生产厂家 
        ///</summary>
        [JsonProperty]
        public string ManufacturerName { set => base.SetValue(value, "manufacturer_name"); get => base.GetString("manufacturer_name"); }


        ///<summary>
        /// 进价合计 
        ///</summary>
        [JsonProperty]
        public decimal CostTotal { set => base.SetValue(value, "cost_total"); get => base.GetDecimal("cost_total"); }


        ///<summary>
        /// 零售合计 
        ///</summary>
        [JsonProperty]
        public decimal RetailTotal { set => base.SetValue(value, "retail_total"); get => base.GetDecimal("retail_total"); }


        ///<summary>
        /// 医院编码 
        ///</summary>
        [JsonProperty]
        public string HospitalCode { set => base.SetValue(value, "hospital_code"); get => base.GetString("hospital_code"); }


        ///<summary>
        /// 发货单号 
        ///</summary>
        [JsonProperty]
        public string InvoiceNo { set => base.SetValue(value, "invoice_no"); get => base.GetString("invoice_no"); }


        ///<summary>
        /// 随货单号 
        ///</summary>
        [JsonProperty]
        public string SuiHuoNo { set => base.SetValue(value, "sui_huo_no"); get => base.GetString("sui_huo_no"); }


        ///<summary>
        /// 入库日期 
        ///</summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime RecDate { set => base.SetValue(value, "rec_date"); get => base.GetDateTime("rec_date"); }


        ///<summary>
        /// 厂家编号 
        ///</summary>
        [JsonProperty]
        public string ManufacturerCode { set => base.SetValue(value, "manufacturer_code"); get => base.GetString("manufacturer_code"); }


        ///<summary>
        /// 供应商id 
        ///</summary>
        [JsonProperty]
        public long? ReturnDept { set => base.SetValue(value, "return_dept"); get => (long?)GetValue("return_dept"); }


        ///<summary>
        /// 原因 
        ///</summary>
        [JsonProperty]
        public string InReason { set => base.SetValue(value, "in_reason"); get => base.GetString("in_reason"); }


        ///<summary>
        /// 上级部门出库单号 
        ///</summary>
        [JsonProperty]
        public string OldOutStock { set => base.SetValue(value, "old_out_stock"); get => base.GetString("old_out_stock"); }


        ///<summary>
        /// 货位 
        ///</summary>
        [JsonProperty]
        public string HcId { set => base.SetValue(value, "hc_id"); get => base.GetString("hc_id"); }


        ///<summary>
        /// 入账日期 
        ///</summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? HcDate { set => base.SetValue(value, "hc_date"); get => (DateTime?)GetValue("hc_date"); }


        ///<summary>
        /// 入账人 
        ///</summary>
        [JsonProperty]
        public string HcUserId { set => base.SetValue(value, "hc_user_id"); get => base.GetString("hc_user_id"); }


        ///<summary>
        /// 审核原因 
        ///</summary>
        [JsonProperty]
        public string AuditReason { set => base.SetValue(value, "audit_reason"); get => base.GetString("audit_reason"); }

        /// <summary>
        /// The DictionaryModel base constructor runs first, then TableConfig.BuildModel receives
        /// the new instance before any caller can assign a property. Newtonsoft.Json also creates
        /// objects through this public parameterless constructor, so records read from JSON go
        /// through BuildModel before their properties are filled.
        /// </summary>
        public WzInStockRec()
        {
            // Passes the instance itself, so whatever BuildModel prepares is tied to this record
            // object and is already done when the caller's first property assignment runs.
            TableConfig.BuildModel(this);
        }

    }
}
