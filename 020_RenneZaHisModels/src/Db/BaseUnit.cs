/*
 * Holds a unit's numeric id, name, hospital code and PyCode, each stored as one DictionaryModel
 * entry under a camelCase key.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class BaseUnit : DictionaryModel
    {
        /// <summary>
        /// Id is a long read through GetLong, while BaseSupplierInfo.Id is a string, so ids cannot
        /// be passed between the two without conversion.
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get { return GetLong("id"); }
            set { SetValue(value, "id"); }
        }
        [JsonProperty]
        public string Name
        {
            get { return GetString("name"); }
            set { SetValue(value, "name"); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospitalCode"); }
            set { SetValue(value, "hospitalCode"); }
        }
        [JsonProperty]
        public string PyCode
        {
            get { return GetString("pyCode"); }
            set { SetValue(value, "pyCode"); }
        }
    }
}
