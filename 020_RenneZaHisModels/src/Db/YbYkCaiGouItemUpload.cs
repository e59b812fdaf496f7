/*
 * Records, for one line of a drug purchase, the state of two separate uploads: the purchase detail
 * upload and the invoice information upload. Each upload has the same five fields: a serial ID, a
 * status, a user ID, a user name and a time. The line itself is identified by order ID, item code,
 * production batch number and row number. Every property reads and writes the inherited
 * DictionaryModel store under its own name through GetString, GetLong, GetValue and SetValue.
 * Newtonsoft.Json maps each property by that name, and the two time fields go through a custom
 * date converter.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 医保业务所有的采购明细上传参数
    /// </summary>
    public class YbYkCaiGouItemUpload: DictionaryModel
    {
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(nameof(HospitalCode)); }
            set { SetValue(value, nameof(HospitalCode)); }
        }
        /// <summary>
        /// 采购上传流水号
        /// </summary>
        [JsonProperty]
        public string CgUploadId
        {
            get { return GetString(nameof(CgUploadId)); }
            set { SetValue(value, nameof(CgUploadId)); }
        }
        /// <summary>
        /// 采购上传业务状态
        /// </summary>
        [JsonProperty]
        public int? CgUploadStatus
        {
            // The status is an int? obtained by unboxing, so only null or a boxed int passes the
            // cast. This class defines no set of allowed status values.
            get { return (int?)GetValue(nameof(CgUploadStatus)); }
            set { SetValue(value, nameof(CgUploadStatus)); }
        }
        /// <summary>
        /// 采购上传人员ID
        /// </summary>
        [JsonProperty]
        public long? CgUploadUserId
        {
            // (long?) unboxing accepts only null or a boxed long. A stored int throws
            // InvalidCastException.
            get { return (long?)GetValue(nameof(CgUploadUserId)); }
            set { SetValue(value, nameof(CgUploadUserId)); }
        }
        /// <summary>
        /// 采购上传人员姓名
        /// </summary>
        [JsonProperty]
        public string CgUploadUserName
        {
            get { return GetString(nameof(CgUploadUserName)); }
            set { SetValue(value, nameof(CgUploadUserName)); }
        }
        /// <summary>
        /// 采购上传时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CgUploadTime
        {
            // CgUploadTime is converted through JavaDateTimeConvert for JSON, and the getter's
            // cast accepts only null or a boxed DateTime.
            get { return (DateTime?)GetValue(nameof(CgUploadTime)); }
            set { SetValue(value, nameof(CgUploadTime)); }
        }
        /// <summary>
        /// 发票信息上传流水号
        /// </summary>
        [JsonProperty]
        public string InvChgUploadId
        {
            // The invoice upload fields mirror the purchase upload fields one for one, but they
            // are separate keys. Setting one group never changes the other.
            get { return GetString(nameof(InvChgUploadId)); }
            set { SetValue(value, nameof(InvChgUploadId)); }
        }
        /// <summary>
        /// 发票信息上传业务状态
        /// </summary>
        [JsonProperty]
        public int? InvChgUploadStatus
        {
            get { return (int?)GetValue(nameof(InvChgUploadStatus)); }
            set { SetValue(value, nameof(InvChgUploadStatus)); }
        }
        /// <summary>
        /// 发票信息上传人员
        /// </summary>
        [JsonProperty]
        public long? InvChgUploadUserId
        {
            get { return (long?)GetValue(nameof(InvChgUploadUserId)); }
            set { SetValue(value, nameof(InvChgUploadUserId)); }
        }
        /// <summary>
        /// 发票信息上传人员姓名
        /// </summary>
        [JsonProperty]
        public string InvChgUploadUserName
        {
            get { return GetString(nameof(InvChgUploadUserName)); }
            set { SetValue(value, nameof(InvChgUploadUserName)); }
        }
        /// <summary>
        /// 发票信息上传时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? InvChgUploadTime
        {
            // The same converter and cast rules as CgUploadTime apply to this time.
            get { return (DateTime?)GetValue(nameof(InvChgUploadTime)); }
            set { SetValue(value, nameof(InvChgUploadTime)); }
        }
        /// <summary>
        /// 开立处方或医嘱后得到的唯一标志，同一个处方或医嘱号与处方项目序号应保证唯一性。
        /// </summary>
        [JsonProperty]
        public string OrderId
        {
            // The uniqueness described above is not enforced in this class; duplicate OrderId and
            // RowNo pairs can be stored without error.
            get { return GetString(nameof(OrderId)); }
            set { SetValue(value, nameof(OrderId)); }
        }
        /// <summary>
        /// 药品项目编码
        /// </summary>
        [JsonProperty]
        public string ItemCode
        {
            get { return GetString(nameof(ItemCode)); }
            set { SetValue(value, nameof(ItemCode)); }
        }
        /// <summary>
        /// 药品生产批号
        /// </summary>
        [JsonProperty]
        public string ProduceBatchNo
        {
            get { return GetString(nameof(ProduceBatchNo)); }
            set { SetValue(value, nameof(ProduceBatchNo)); }
        }
        /// <summary>
        /// 行号（同批次明细序号）
        /// </summary>
        [JsonProperty]
        public long RowNo
        {
            // RowNo is a non-nullable long read through GetLong, unlike the nullable user IDs,
            // which are cast from GetValue.
            get { return GetLong(nameof(RowNo)); }
            set { SetValue(value, nameof(RowNo)); }
        }
    }
}
