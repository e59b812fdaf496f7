using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.Pacs.Models.Db
{
    /// <summary>
    /// Body part of a doctor's order.
    /// The fields the clients key on are declared and sent; any other field the service sends
    /// is kept in KeyValues under its own name for reading.
    /// </summary>
    public class DoctorAdvicePart : DictionaryModel
    {
        /// <summary>主键</summary>
        [JsonProperty]
        public long Id { get => GetLong(nameof(Id)); set => SetValue(value, nameof(Id)); }
    }
}
