/*
 * Holds one configuration record as string values kept under named keys in the DictionaryModel
 * base, which each property reads with GetString and writes with SetValue. The record has a
 * hospital and organisation identity, a server address, a license, and seven Name/Code pairs, one
 * for each Emr record kind, all marked for Json.NET serialization.
 */
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    public class ThirdIdrsSystemConfig : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// Each key string passed to GetString and SetValue repeats the property name exactly, so
        /// renaming a property without its key string would point it at a different dictionary
        /// entry from the one existing data uses.
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get=>GetString("HospitalCode"); set=>SetValue(value, "HospitalCode"); }
        [JsonProperty]
        public string ServerUrl { get=>GetString("ServerUrl"); set=>SetValue(value, "ServerUrl"); }
        [JsonProperty]
        public string OrgCode { get=>GetString("OrgCode"); set=>SetValue(value, "OrgCode"); }
        [JsonProperty]
        public string OrgName { get=>GetString("OrgName"); set=>SetValue(value, "OrgName"); }
        [JsonProperty]
        public string License { get=>GetString("License"); set=>SetValue(value, "License"); }
        [JsonProperty]
        public string EmrOutpatientRecordName { get=>GetString("EmrOutpatientRecordName"); set=>SetValue(value, "EmrOutpatientRecordName"); }
        [JsonProperty]
        public string EmrOutpatientRecordCode { get=>GetString("EmrOutpatientRecordCode"); set=>SetValue(value, "EmrOutpatientRecordCode"); }
        [JsonProperty]
        public string EmrOutpatientObsName { get=>GetString("EmrOutpatientObsName"); set=>SetValue(value, "EmrOutpatientObsName"); }
        [JsonProperty]
        public string EmrOutpatientObsCode { get=>GetString("EmrOutpatientObsCode"); set=>SetValue(value, "EmrOutpatientObsCode"); }
        [JsonProperty]
        public string EmrAdmissionInfoName { get=>GetString("EmrAdmissionInfoName"); set=>SetValue(value, "EmrAdmissionInfoName"); }
        [JsonProperty]
        public string EmrAdmissionInfoCode { get=>GetString("EmrAdmissionInfoCode"); set=>SetValue(value, "EmrAdmissionInfoCode"); }
        [JsonProperty]
        public string EmrFirstCourseName { get=>GetString("EmrFirstCourseName"); set=>SetValue(value, "EmrFirstCourseName"); }
        [JsonProperty]
        public string EmrFirstCourseCode { get=>GetString("EmrFirstCourseCode"); set=>SetValue(value, "EmrFirstCourseCode"); }
        [JsonProperty]
        public string EmrDailyCourseName { get=>GetString("EmrDailyCourseName"); set=>SetValue(value, "EmrDailyCourseName"); }
        [JsonProperty]
        public string EmrDailyCourseCode { get=>GetString("EmrDailyCourseCode"); set=>SetValue(value, "EmrDailyCourseCode"); }
        [JsonProperty]
        public string EmrDischargeInfoName { get=>GetString("EmrDischargeInfoName"); set=>SetValue(value, "EmrDischargeInfoName"); }
        [JsonProperty]
        public string EmrDischargeInfoCode { get=>GetString("EmrDischargeInfoCode"); set=>SetValue(value, "EmrDischargeInfoCode"); }
        [JsonProperty]
        public string EmrDeathInfoName { get=>GetString("EmrDeathInfoName"); set=>SetValue(value, "EmrDeathInfoName"); }
        [JsonProperty]
        public string EmrDeathInfoCode { get=>GetString("EmrDeathInfoCode"); set=>SetValue(value, "EmrDeathInfoCode"); }

    }
}
