using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// DIP patient record (table dip_patient): the patient, its upload state to the DIP service and
    /// the last operator. Each value is kept under the property's own name.
    /// </summary>
    public class DipPatient : DictionaryModel
    {
        /// <summary>主键</summary>
        [JsonProperty]
        public long Id { get => GetLong(nameof(Id)); set => SetValue(value, nameof(Id)); }

        /// <summary>病人ID</summary>
        [JsonProperty]
        public long PatientId { get => GetLong(nameof(PatientId)); set => SetValue(value, nameof(PatientId)); }

        /// <summary>医院编码</summary>
        [JsonProperty]
        public string HospCode { get => GetString(nameof(HospCode)); set => SetValue(value, nameof(HospCode)); }

        /// <summary>病案号/就诊编码</summary>
        [JsonProperty]
        public string Code { get => GetString(nameof(Code)); set => SetValue(value, nameof(Code)); }

        /// <summary>姓名</summary>
        [JsonProperty]
        public string Xm { get => GetString(nameof(Xm)); set => SetValue(value, nameof(Xm)); }

        /// <summary>入院时间</summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? InpTime { get => (DateTime?)GetValue(nameof(InpTime)); set => SetValue(value, nameof(InpTime)); }

        /// <summary>状态（"1" 已上传）</summary>
        [JsonProperty]
        public string Status { get => GetString(nameof(Status)); set => SetValue(value, nameof(Status)); }

        /// <summary>上传状态</summary>
        [JsonProperty]
        public string UpdateStatus { get => GetString(nameof(UpdateStatus)); set => SetValue(value, nameof(UpdateStatus)); }

        /// <summary>上传返回的流水号</summary>
        [JsonProperty]
        public string UpdateId { get => GetString(nameof(UpdateId)); set => SetValue(value, nameof(UpdateId)); }

        /// <summary>上传时间</summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateDate { get => (DateTime?)GetValue(nameof(UpdateDate)); set => SetValue(value, nameof(UpdateDate)); }

        /// <summary>操作时间</summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OpDate { get => (DateTime?)GetValue(nameof(OpDate)); set => SetValue(value, nameof(OpDate)); }

        /// <summary>操作人</summary>
        [JsonProperty]
        public string OpUserId { get => GetString(nameof(OpUserId)); set => SetValue(value, nameof(OpUserId)); }

        /// <summary>上传反馈（DIP 服务返回的质控结果 JSON）</summary>
        [JsonProperty]
        public string UpdateFeedback { get => GetString(nameof(UpdateFeedback)); set => SetValue(value, nameof(UpdateFeedback)); }

        /// <summary>列表中勾选（待上传）</summary>
        public bool IsRead { get => GetBool(nameof(IsRead)); set => SetValue(value, nameof(IsRead)); }
    }
}
