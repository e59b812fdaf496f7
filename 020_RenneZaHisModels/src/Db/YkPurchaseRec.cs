using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 采购申请单
    ///</summary>
    public class YkPurchaseRec : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// 医嘱申请单号
        ///</summary>
        [JsonProperty]
        public string Id { get { return GetString("id"); } set { SetValue(value, "id"); } }

        /// <summary>
        /// 采购单种类
        ///</summary>
        [JsonProperty]
        public int? Kind { get { return (int?)GetValue("kind"); } set { SetValue(value, "kind"); } }

        /// <summary>
        /// 采购单状态
        ///</summary>
        [JsonProperty]
        public int? Status { get { return (int?)GetValue("status"); } set { SetValue(value, "status"); } }

        /// <summary>
        /// 创建人（经办人）
        ///</summary>
        [JsonProperty]
        public string OperatorId { get { return GetString("operator_id"); } set { SetValue(value, "operator_id"); } }

        /// <summary>
        /// 批准人
        ///</summary>
        [JsonProperty]
        public string AuditManId { get { return GetString("audit_man_id"); } set { SetValue(value, "audit_man_id"); } }

        /// <summary>
        /// 批准时间
        ///</summary>
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? AuditDate { get { return (DateTime?)GetValue("audit_date"); } set { SetValue(value, "audit_date"); } }

        /// <summary>
        /// 采购送货药库
        ///</summary>
        [JsonProperty]
        public long? StoreroomId { get { return (long?)GetValue("storeroom_id"); } set { SetValue(value, "storeroom_id"); } }

        /// <summary>
        /// 委托金额对应于采购价(千分位记录)
        ///</summary>
        [JsonProperty]
        public long? TotalFare { get { return (long?)GetValue("total_fare"); } set { SetValue(value, "total_fare"); } }

        /// <summary>
        /// 经办时间
        ///</summary>
        [JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateDate { get { return (DateTime?)GetValue("operate_date"); } set { SetValue(value, "operate_date"); } }

        /// <summary>
        /// 说明
        ///</summary>
        [JsonProperty]
        public string Note { get { return GetString("note"); } set { SetValue(value, "note"); } }

        /// <summary>
        /// 起始日期
        ///</summary>
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? StartDate { get { return (DateTime?)GetValue("start_date"); } set { SetValue(value, "start_date"); } }

        /// <summary>
        /// 截止日期
        ///</summary>
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? EndDate { get { return (DateTime?)GetValue("end_date"); } set { SetValue(value, "end_date"); } }

        /// <summary>
        /// 医疗机构代码
        ///</summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString("hospital_code"); } set { SetValue(value, "hospital_code"); } }

        /// <summary>
        /// 药房id
        ///</summary>
        [JsonProperty]
        public long? PharmacyId { get { return (long?)GetValue("pharmacy_id"); } set { SetValue(value, "pharmacy_id"); } }

    }
}
