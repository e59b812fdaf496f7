/*
 * Holds one flow_record row behind typed properties; each getter and setter passes a column key
 * string to the inherited GetString, GetInt, GetDateTime or SetValue helper, so the values sit in
 * the base model's storage, not in fields here. Every property carries JsonProperty so
 * Newtonsoft.Json serializes it.
 */
using System;
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 数据库代理，用于操作flow_record表
    /// </summary>
    public class DbFlowRecord : DbAttributeBaseModel
    {
        [JsonProperty]
        public string Id
        {
            // The getter and setter of each property must use the identical key, or a value
            // written through the setter would not be read back.
            get { return GetString("id"); }
            set { SetValue(value, "id"); }
        }

        [JsonProperty]
        public int Action
        {
            // Action is read through GetInt, so callers see an int.
            get { return GetInt("action"); }
            set { SetValue(value, "action"); }
        }

        [JsonProperty]
        public DateTime ProcessTime
        {
            // process_time goes through GetDateTime rather than GetString, so callers get a
            // DateTime.
            get { return GetDateTime("process_time"); }
            set { SetValue(value, "process_time"); }
        }


        [JsonProperty]
        public string OptId
        {
            get { return GetString("opt_id"); }
            set { SetValue(value, "opt_id"); }
        }

        [JsonProperty]
        public string OptName
        {
            get { return GetString("opt_name"); }
            set { SetValue(value, "opt_name"); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospital_code"); }
            set { SetValue(value, "hospital_code"); }
        }
    }
}
