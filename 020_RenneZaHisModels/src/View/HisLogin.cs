/*
 * Holds a login result as JSON: the user record, a doctor info block, the hospital record, a list
 * of right strings and a request setting string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    public class HisLogin
    {
        [JsonProperty("user")]
        public GyDictUserInfo UserInfo { get; set; }

        [JsonProperty("doctorInfo")]
        public UserExtInfo UserExt { get; set; }

        [JsonProperty("hospital")]
        public GyDictHospitalInfo HospitalInfo { get; set; }

        [JsonProperty("rigths")]
        public List<string> Rights { get; set; }

        [JsonProperty("requestSetting")]
        public string RequestSetting { get; set; }
    }
}
