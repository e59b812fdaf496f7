/*
 * Links a user to a role; both ids are long values kept in the DictionaryModel store under keys
 * matching the property names and marked for JSON.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class BaseUserRight : DictionaryModel
    {
        [JsonProperty]
        public long UserId
        {
            get { return GetLong("UserId"); }
            set { SetValue(value, "UserId"); }
        }
        
        [JsonProperty]
        public long RoleId
        {
            get { return GetLong("RoleId"); }
            set { SetValue(value, "RoleId"); }
        }
    }
}
