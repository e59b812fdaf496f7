/*
 * Holds one upload record keyed by CgId. Every property reads and writes through the
 * DictionaryModel base helpers instead of fields of its own, and Json.NET serializes each one
 * through its JsonProperty mark.
 */
using Newtonsoft.Json;
using System;

using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// YbYkCaiGouUpload
    /// </summary>
    public class YbYkCaiGouUpload : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        /// CgId
        public string CgId { get => GetString();set => SetValue(value); }

        /// <summary>
        /// The getter casts GetValue() to int?, so a null from the base reads back as null rather
        /// than zero.
        /// </summary>
        [JsonProperty]
        /// 上传状态
        public Int32? Status { get => (int?)GetValue();set => SetValue(value); }

        
        [JsonProperty]
        /// 上传用户名称
        public string UserName { get => GetString();set => SetValue(value); }
        
        [JsonProperty]
        /// 上传用户Id
        public Int64? UserId { get => (long?)GetValue();set => SetValue(value); }
        
        /// <summary>
        /// This date is read and written by JavaDateTimeConvert instead of Json.NET's default date
        /// handling.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        /// 上传时间
        public DateTime? UploadTime { get => (DateTime?)GetValue();set => SetValue(value); }
        
    }
}
