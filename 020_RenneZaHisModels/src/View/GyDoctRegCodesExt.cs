/*
 * Adds a nullable FareCodeId to GyDoctRegCodes, marked for Json.NET serialization and cast
 * straight from GetValue's stored object.
 */
using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    public class GyDoctRegCodesExt : GyDoctRegCodes
    {
        [JsonProperty]
        public long? FareCodeId
        {
            get { return (long?)this.GetValue("FareCodeId"); }
            set { this.SetValue(value, "FareCodeId"); }
        }

    }
}
