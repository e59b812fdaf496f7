using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 医保费用明细上传审核: one audit mark on a patient's insurance cost-detail upload (who audited it, when, of which kind). Each value is kept under the property's own name.
    /// </summary>
    public class YbCostDetailUploadAudit : DictionaryModel
    {
        [JsonProperty]
        public string Id { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string HospCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PatientCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MdtrtId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int AuditType { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? AuditDate { get => GetValue<DateTime?>(); set => SetValue(value); }

        [JsonProperty]
        public string UserId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string UserName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Remark { get => GetString(); set => SetValue(value); }
    }
}
