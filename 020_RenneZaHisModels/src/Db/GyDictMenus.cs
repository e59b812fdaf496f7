/*
 * Describes a menu dictionary entry with Id, Name and SysModule, each stored in the
 * DictionaryModel base under a key equal to its property name and serialized by Newtonsoft.Json.
 */
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    public class GyDictMenus : DictionaryModel
    {

        [JsonProperty]
        public long Id { get { return GetLong("Id"); } set { SetValue(value, "Id"); } }

        [JsonProperty]
        public string Name { get { return GetString("Name"); } set { SetValue(value, "Name"); } }

        [JsonProperty]
        public string SysModule { get { return GetString("SysModule"); } set { SetValue(value, "SysModule"); } }

    }
}
