using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.Pacs.Models.Db
{
    /// <summary>
    /// Report content, keyed by patient and report together.
    /// The fields the clients key on are declared and sent; any other field the service sends
    /// is kept in KeyValues under its own name for reading.
    /// </summary>
    public class DocContent : DictionaryModel
    {
        /// <summary>病人ID</summary>
        [JsonProperty]
        public long PatientId { get => GetLong(nameof(PatientId)); set => SetValue(value, nameof(PatientId)); }
        /// <summary>报告ID</summary>
        [JsonProperty]
        public int DocId { get => GetInt(nameof(DocId)); set => SetValue(value, nameof(DocId)); }
    }
}
