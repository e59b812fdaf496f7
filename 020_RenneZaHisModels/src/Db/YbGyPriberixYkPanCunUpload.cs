/*
 * Represents one stock record as typed properties over DictionaryModel keys, tied to a hospital, a
 * store-in id, a drug stock id and drug codes. Getters and setters only read and write their
 * snake_case keys through GetString, GetValue, GetLong and SetValue. The inv_chg_upload_*
 * properties use the same keys and types as those on YbGyPriberixYkCgItemUpload. Status, user_id,
 * user_name, upload_time and upload_id form a separate group under plain key names.
 */
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    public class YbGyPriberixYkPanCunUpload: DictionaryModel
    {
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode { get { return GetString("hospital_code"); } set { SetValue(value, "hospital_code"); } }
        [Newtonsoft.Json.JsonProperty]
        public string StoreInId { get { return GetString("store_in_id"); } set { SetValue(value, "store_in_id"); } }
        /// <summary>
        /// Read as a non-nullable long through GetLong, unlike the user id fields, which are
        /// nullable and read by casting the result of GetValue.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long DrugStockId { get { return GetLong("drug_stock_id"); } set { SetValue(value, "drug_stock_id"); } }
        [Newtonsoft.Json.JsonProperty]
        public string YbCode { get { return GetString("yb_code"); } set { SetValue(value, "yb_code"); } }
        [Newtonsoft.Json.JsonProperty]
        public string DrugCode { get { return GetString("drug_code"); } set { SetValue(value, "drug_code"); } }
        /// <summary>
        /// Reading requires the stored value to be null or a boxed int, because the cast throws
        /// InvalidCastException for any other type. The same rule applies to each (long?) and
        /// (DateTime?) cast in this class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int? Status { get { return (int?)GetValue("status"); } set { SetValue(value, "status"); } }
        [Newtonsoft.Json.JsonProperty]
        public long? UserId { get { return (long?)GetValue("user_id"); } set { SetValue(value, "user_id"); } }
        [Newtonsoft.Json.JsonProperty]
        public string UserName { get { return GetString("user_name"); } set { SetValue(value, "user_name"); } }
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UploadTime { get { return (DateTime?)GetValue("upload_time"); } set { SetValue(value, "upload_time"); } }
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
        public string UploadId { get { return GetString("upload_id"); } set { SetValue(value, "upload_id"); } }
        /// <summary>
        /// Newtonsoft.Json can create instances through this public parameterless constructor when
        /// it deserializes.
        /// </summary>
        public YbGyPriberixYkPanCunUpload()
        {
        }
    }
}
