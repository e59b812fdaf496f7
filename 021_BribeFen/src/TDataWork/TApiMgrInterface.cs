/*
 * Describes a data-work interface of type "api" whose settings are kept in the base class's keyed
 * store rather than in fields. Each property reads its key through GetString and writes it through
 * SetValue, and Newtonsoft.Json serializes it under that same key, so the stored key and the JSON
 * name always match.
 */
using Newtonsoft.Json;
using System;

namespace BribeFen.TDataWork
{
    public class TApiMgrInterface : TDataWorkInterface
    {
        public TApiMgrInterface() : base()
        {
            // Set after the base constructor has run, so this tag is what the object carries once
            // built.
            Type = "api";
        }
        [JsonProperty("request_body_content_data_id")]
        public String RequestBodyContentDataId { get => GetString("request_body_content_data_id"); set => SetValue(value, "request_body_content_data_id"); }
        [JsonProperty("request_body_json_data_id")]
        public String RequestBodyJsonDataId { get => GetString("request_body_json_data_id"); set => SetValue(value, "request_body_json_data_id"); }
        [JsonProperty("request_query_params_data_id")]
        public String RequestQueryParamsDataId { get => GetString("request_query_params_data_id"); set => SetValue(value, "request_query_params_data_id"); }
        [JsonProperty("start_work_id")]
        public String StartWorkId { get => GetString("start_work_id"); set => SetValue(value, "start_work_id"); }
        [JsonProperty("result_data_id")]
        public String ResultDataId { get => GetString("result_data_id"); set => SetValue(value, "result_data_id"); }
    }
}
