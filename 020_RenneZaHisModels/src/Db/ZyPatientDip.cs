/*
 * Holds one row of the difficult-case table as a key-value model. Each property maps onto one
 * DictionaryModel entry through a key string that its getter and setter share. The two dates are
 * read differently: OpDate is non-nullable and comes from GetDateTime, while UpdateDate is
 * nullable and comes from a cast of GetValue.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 疑难杂症表  数据模型。
    ///</summary>       
    public class ZyPatientDip : DictionaryModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // Id is a string in this model, unlike the long Id of ZyNewsNotifyRec.
            get { return GetString("id"); }
            set { SetValue(value, "id"); }
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            // The hospital code is stored under "HOSP_CODE" here but under "hospital_code" in
            // ZyNewsNotifyRec. The same kind of value sits under different keys in the two models.
            get { return GetString("HOSP_CODE"); }
            set { SetValue(value, "HOSP_CODE"); }
        }
        /// <summary>
        /// 登记号
        /// </summary>
        [JsonProperty]
        public string RegisterId
        {
            get { return GetString("register_id"); }
            set { SetValue(value, "register_id"); }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        [JsonProperty]
        public string UpdateId
        {
            get { return GetString("update_id"); }
            set { SetValue(value, "update_id"); }
        }
        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime OpDate
        {
            // OpDate is a plain DateTime, so it has no null state to mark a row that was never
            // operated on. UpdateDate does have one.
            get { return GetDateTime("op_date"); }
            set { SetValue(value, "op_date"); }
        }
        /// <summary>
        /// 操作人
        /// </summary>
        [JsonProperty]
        public string OpUserId
        {
            get { return GetString("op_user_id"); }
            set { SetValue(value, "op_user_id"); }
        }
        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty]
        public string Status
        {
            get { return GetString("status"); }
            set { SetValue(value, "status"); }
        }
        /// <summary>
        /// 修改反馈
        /// </summary>
        [JsonProperty]
        public string UpdateFeedback
        {
            get { return GetString("update_feedback"); }
            set { SetValue(value, "update_feedback"); }
        }
        /// <summary>
        /// 修改日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? UpdateDate
        {
            // A null entry yields null and a boxed DateTime yields its value. An entry of any
            // other type throws InvalidCastException on read.
            get { return (DateTime?)GetValue("update_date"); }
            set { SetValue(value, "update_date"); }
        }
        /// <summary>
        /// 修改状态
        /// </summary>
        [JsonProperty]
        public string UpdateStatus
        {
            get { return GetString("update_status"); }
            set { SetValue(value, "update_status"); }
        }
    }//end ZyPatientDip
}
