/*
 * Represents one row as typed properties over DictionaryModel keys, covering hospital, order,
 * item, batch and row-number values. Each getter reads its snake_case key through GetString,
 * GetValue or GetLong, and each setter writes through SetValue, so only the key string decides
 * which stored value a property sees. The upload fields form two parallel groups, cg_upload_* and
 * inv_chg_upload_*, and each group holds an id, a status, a user id, a user name and a time.
 */
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    public class YbGyPriberixYkCgItemUpload : DictionaryModel
    {
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode { get { return GetString("hospital_code"); } set { SetValue(value, "hospital_code"); } }
        [Newtonsoft.Json.JsonProperty]
        public string CgUploadId { get { return GetString("cg_upload_id"); } set { SetValue(value, "cg_upload_id"); } }
        [Newtonsoft.Json.JsonProperty]
        public int? CgUploadStatus { get { return (int?)GetValue("cg_upload_status"); } set { SetValue(value, "cg_upload_status"); } }
        [Newtonsoft.Json.JsonProperty]
        public long? CgUploadUserId { get { return (long?)GetValue("cg_upload_user_id"); } set { SetValue(value, "cg_upload_user_id"); } }
        [Newtonsoft.Json.JsonProperty]
        public string CgUploadUserName { get { return GetString("cg_upload_user_name"); } set { SetValue(value, "cg_upload_user_name"); } }
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CgUploadTime { get { return (DateTime?)GetValue("cg_upload_time"); } set { SetValue(value, "cg_upload_time"); } }
        [Newtonsoft.Json.JsonProperty]
        public string InvChgUploadId { get { return GetString("inv_chg_upload_id"); } set { SetValue(value, "inv_chg_upload_id"); } }
        [Newtonsoft.Json.JsonProperty]
        public int? InvChgUploadStatus { get { return (int?)GetValue("inv_chg_upload_status"); } set { SetValue(value, "inv_chg_upload_status"); } }
        [Newtonsoft.Json.JsonProperty]
        public long? InvChgUploadUserId { get { return (long?)GetValue("inv_chg_upload_user_id"); } set { SetValue(value, "inv_chg_upload_user_id"); } }
        [Newtonsoft.Json.JsonProperty]
        public string InvChgUploadUserName { get { return GetString("inv_chg_upload_user_name"); } set { SetValue(value, "inv_chg_upload_user_name"); } }
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? InvChgUploadTime { get { return (DateTime?)GetValue("inv_chg_upload_time"); } set { SetValue(value, "inv_chg_upload_time"); } }
        [Newtonsoft.Json.JsonProperty]
        public string OrderId { get { return GetString("order_id"); } set { SetValue(value, "order_id"); } }
        [Newtonsoft.Json.JsonProperty]
        public string ItemCode { get { return GetString("item_code"); } set { SetValue(value, "item_code"); } }
        [Newtonsoft.Json.JsonProperty]
        public string ProduceBatchNo { get { return GetString("produce_batch_no"); } set { SetValue(value, "produce_batch_no"); } }
        /// <summary>
        /// Unlike the nullable numeric properties, RowNo is read through GetLong and returns a
        /// plain long, so it has no null value to show that row_no is absent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long RowNo { get { return GetLong("row_no"); } set { SetValue(value, "row_no"); } }
        public YbGyPriberixYkCgItemUpload()
        {
        }
    }
}
