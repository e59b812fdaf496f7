using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.Pacs.Models.Db
{
    /// <summary>
    /// Body part examined by a device.
    /// The fields the clients key on are declared and sent; any other field the service sends
    /// is kept in KeyValues under its own name for reading.
    /// </summary>
    public class EquipCheckPart : DictionaryModel
    {
        /// <summary>主键</summary>
        [JsonProperty]
        public long Id { get => GetLong(nameof(Id)); set => SetValue(value, nameof(Id)); }
    }
}
