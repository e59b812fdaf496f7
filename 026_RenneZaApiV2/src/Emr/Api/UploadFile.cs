/*
 * Describes a file record whose properties read and write entries of the dictionary inherited from
 * DictionaryModel, using camel-case keys. The JsonProperty attributes let Json.NET serialise each
 * property, and the two time fields go through JavaDateTimeConvert. BackupHospFiles builds these
 * records from the file list response and uses Id and Path to place each backup file.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 上传文件
    /// </summary>
    public class UploadFile : DictionaryModel
    {
        /// <summary>
        /// 文件id
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // The key "id" matches the camel-case field name in the list response, as do the other
            // keys in this class.
            get => GetString("id");
            set => SetValue(value, "id");
        }

        /// <summary>
        /// 文件名
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get => GetString("name");
            set => SetValue(value, "name");
        }

        /// <summary>
        /// 文件类型
        /// </summary>
        [JsonProperty]
        public string Type
        {
            get => GetString("type");
            set => SetValue(value, "type");
        }

        /// <summary>
        /// 存储路径
        /// </summary>
        [JsonProperty]
        public string Path
        {
            // BackupHospFiles appends this path to the hospital's backup folder, so it decides the
            // local folder layout.
            get => GetString("path");
            set => SetValue(value, "path");
        }

        /// <summary>
        /// 媒体类型
        /// </summary>
        [JsonProperty]
        public string MediaType
        {
            get => GetString("mediaType");
            set => SetValue(value, "mediaType");
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CreateTime
        {
            get => GetDateTime("createTime");
            set => SetValue(value, "createTime");
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateTime
        {
            // The stored value is cast directly, so a missing entry reads as null, but a stored
            // value that is not a DateTime makes the cast throw.
            get => (DateTime?)GetValue("updateTime");
            set => SetValue(value, "updateTime");
        }

        /// <summary>
        /// 医院code
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get => GetString("hospitalCode");
            set => SetValue(value, "hospitalCode");
        }
    }
}
