/*
 * Carries one preaudit row as values kept under named keys in the DictionaryModel base. The row is
 * made of string fields named by abbreviations, used here as they stand, plus a nullable Age, and
 * every field is marked for Json.NET serialization.
 */
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    public class ThirdMzPreaudit : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// Id is a string, not a number, so any comparison or ordering on it is textual.
        /// </summary>
        [JsonProperty]
        public string Id { get=>GetString("Id"); set=>SetValue(value, "Id"); }
        [JsonProperty]
        public string Cfzid { get=>GetString("Cfzid"); set=>SetValue(value, "Cfzid"); }
        [JsonProperty]
        public string Hzxm { get=>GetString("Hzxm"); set=>SetValue(value, "Hzxm"); }
        [JsonProperty]
        public string Sfzh { get=>GetString("Sfzh"); set=>SetValue(value, "Sfzh"); }
        /// <summary>
        /// Age is the only non-string member. Its getter unboxes the stored object straight to
        /// int?, so a value stored as another numeric type, such as long, makes the getter throw
        /// InvalidCastException, while null reads back as null.
        /// </summary>
        [JsonProperty]
        public int? Age { get=>(int?)GetValue("Age"); set=>SetValue(value, "Age"); }
        [JsonProperty]
        public string Jzlsh { get=>GetString("Jzlsh"); set=>SetValue(value, "Jzlsh"); }
        [JsonProperty]
        public string Mzzzdbm { get=>GetString("Mzzzdbm"); set=>SetValue(value, "Mzzzdbm"); }
        [JsonProperty]
        public string Mzzzdmc { get=>GetString("Mzzzdmc"); set=>SetValue(value, "Mzzzdmc"); }
        [JsonProperty]
        public string Zs { get=>GetString("Zs"); set=>SetValue(value, "Zs"); }
        [JsonProperty]
        public string Kfjgmc { get=>GetString("Kfjgmc"); set=>SetValue(value, "Kfjgmc"); }
        [JsonProperty]
        public string Kfjgbm { get=>GetString("Kfjgbm"); set=>SetValue(value, "Kfjgbm"); }
        [JsonProperty]
        public string Kfksmc { get=>GetString("Kfksmc"); set=>SetValue(value, "Kfksmc"); }
        [JsonProperty]
        public string Kfksbm { get=>GetString("Kfksbm"); set=>SetValue(value, "Kfksbm"); }
        [JsonProperty]
        public string Sfpf { get=>GetString("Sfpf"); set=>SetValue(value, "Sfpf"); }
        [JsonProperty]
        public string Sfjg { get=>GetString("Sfjg"); set=>SetValue(value, "Sfjg"); }
        [JsonProperty]
        public string Fhjg { get=>GetString("Fhjg"); set=>SetValue(value, "Fhjg"); }
    }
}
