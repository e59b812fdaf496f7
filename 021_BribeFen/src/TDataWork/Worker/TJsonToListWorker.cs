/*
 * Reads one field of the object stored under DataId, parses its text as a JSON array of objects,
 * and stores the resulting list of dictionaries in the context. The list goes under TargetDataId
 * itself, or into the TargetDataField entry of the dictionary stored there. For example, the text
 * [{"a":1}] becomes a list with one dictionary whose key "a" holds 1; Json.NET gives an integer
 * like this as a long.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 把string的对象数组类型的字段值转换为List对象，赋到结果集中。
    /// </summary>
    public class TJsonToListWorker : ITDataWorker
    {
        [JsonProperty("data_id")]
        public string DataId
        {
            get
            {
                return GetString("data_id");
            }
            set
            {
                SetValue(value, "data_id");
            }
        }

        [JsonProperty("data_field")]
        public string DataField
        {
            get
            {
                return GetString("data_field");
            }
            set
            {
                SetValue(value, "data_field");
            }
        }

        [JsonProperty("target_data_id")]
        public string TargetDataId
        {
            get
            {
                return GetString("target_data_id");
            }
            set
            {
                SetValue(value, "target_data_id");
            }
        }

        [JsonProperty("target_data_field")]
        public string TargetDataField
        {
            get
            {
                return GetString("target_data_field");
            }
            set
            {
                SetValue(value, "target_data_field");
            }
        }

        public override void Run(TDataWorkContext context)
        {
            // Without a target there is nowhere to put the result, so nothing is read or parsed.
            if (string.IsNullOrEmpty(TargetDataId))
            {
                return;
            }
            var sourceData = context[DataId];
            string jsonStr = "";
            // The source must be a name-to-value dictionary that contains DataField. Otherwise
            // jsonStr stays empty.
            if (!string.IsNullOrEmpty(DataField))
            {
                var sourceDict = sourceData as IDictionary<string, object>;
                if (sourceDict != null && sourceDict.ContainsKey(DataField))
                {
                    jsonStr = sourceDict[DataField]?.ToString();
                }
            }
            List<Dictionary<string, object>> jsonInfoList = null;
            // When there is no text to parse, jsonInfoList stays null and that null is still
            // written to the target, replacing whatever was there.
            if (!string.IsNullOrEmpty(jsonStr))
            {
                jsonInfoList = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(jsonStr);
            }
            
            if (!string.IsNullOrEmpty(TargetDataField))
            {
                // In this branch the object stored under TargetDataId must be a name-to-value
                // dictionary. Only its one entry is replaced.
                var targetDict = (IDictionary<string, object>)context[TargetDataId];
                targetDict[TargetDataField] = jsonInfoList;
            }
            else
            {
                context[TargetDataId] = jsonInfoList;
            }
        }
    }
}
