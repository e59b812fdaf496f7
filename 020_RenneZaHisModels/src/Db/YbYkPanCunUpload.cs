/*
 * Holds one upload record for a drug stock entry, tying StoreInId, DrugStockId, YbCode and
 * DrugCode together. It carries two parallel sets of upload bookkeeping, each with its own status,
 * user and time. As in the other models here, every value is stored through the DictionaryModel
 * base helpers, and Json.NET serializes each property marked with JsonProperty.
 */
using Newtonsoft.Json;
using System;

using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// YbYkPanCunUpload
    /// </summary>
    public class YbYkPanCunUpload : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        /// StoreInId
        public string StoreInId { get => GetString();set => SetValue(value); }

        /// <summary>
        /// DrugStockId is a plain long read through GetLong, unlike the nullable ids below, so it
        /// has no null state of its own.
        /// </summary>
        [JsonProperty]
        /// DrugStockId
        public long DrugStockId { get => GetLong();set => SetValue(value); }

        [JsonProperty]
        /// YbCode
        public string YbCode { get => GetString();set => SetValue(value); }

        [JsonProperty]
        /// DrugCode
        public string DrugCode { get => GetString();set => SetValue(value); }
        
        /// <summary>
        /// Status, UserId, UserName and UploadTime record the first upload. The InvChgUpload fields
        /// further down repeat this set for a second upload.
        /// </summary>
        [JsonProperty]
        /// 上传状态
        public Int32? Status { get => (int?)GetValue();set => SetValue(value); }
        
        [JsonProperty]
        /// 上传用户Id
        public Int64? UserId { get => (long?)GetValue();set => SetValue(value); }
        
        [JsonProperty]
        /// 上传用户名称
        public string UserName { get => GetString();set => SetValue(value); }
        
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        /// 上传时间
        public DateTime? UploadTime { get => (DateTime?)GetValue();set => SetValue(value); }
                                     	
        /// <summary>
        /// InvChgUploadId begins the second set of bookkeeping, which is kept apart from Status and
        /// UploadTime, so each upload's state can be set without touching the other.
        /// </summary>
        [JsonProperty]
        /// InvChgUploadId
        public string InvChgUploadId { get => GetString();set => SetValue(value); }
        
        [JsonProperty]
        /// InvChgUploadStatus
        public Int32? InvChgUploadStatus { get => (int?)GetValue();set => SetValue(value); }
        
        [JsonProperty]
        /// InvChgUploadUserId
        public Int64? InvChgUploadUserId { get => (long?)GetValue();set => SetValue(value); }
        
        [JsonProperty]
        /// InvChgUploadUserName
        public string InvChgUploadUserName { get => GetString();set => SetValue(value); }
        
        /// <summary>
        /// Both date properties in this class use JavaDateTimeConvert, so they share one serialized
        /// date format.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        /// InvChgUploadTime
        public DateTime? InvChgUploadTime { get => (DateTime?)GetValue();set => SetValue(value); }
        
        /// <summary>
        /// UploadId is a string here, while YbZyCostDetail stores its UploadId as a long.
        /// </summary>
        [JsonProperty]
        /// 从业务表记录到医保上传(上传ID)
        public string UploadId { get => GetString();set => SetValue(value); }
    }
}
