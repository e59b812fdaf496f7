/*
 * Serializes one field of a context entry to JSON text with Newtonsoft and writes that text either
 * into a field of another entry or as a whole entry. Run skips entirely when TargetDataId is
 * empty. Otherwise it always writes, using an empty string when there is nothing to serialize.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 对象到JSON格式文本的转换器
    /// </summary>
    public class TObjectToJsonWorker : ITDataWorker
    {
        /// <summary>
        /// 要做转换的数据ID
        /// </summary>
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

        /// <summary>
        /// 做转换的字段编码
        /// </summary>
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

        /// <summary>
        /// 转换结果存储数据ID
        /// </summary>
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

        /// <summary>
        /// 转换结果存储字段
        /// </summary>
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
            //数据ID不存在
            if (string.IsNullOrEmpty(TargetDataId))
            {
                return;
            }

            var srcData = context[DataId];
            // Only a named field of a dictionary entry is serialized. An empty DataField discards
            // the whole entry instead of serializing it, so the result is empty.
            if (!string.IsNullOrEmpty(DataField) && srcData is IDictionary<string, object> dict && dict.ContainsKey(DataField))
            {
                srcData = dict[DataField];
            }
            else
            {
                srcData = null;
            }
            var resValue = "";
            // A null field value gives an empty string, not the JSON text null. For example, a
            // field holding a dictionary with key a and value 1 becomes {"a":1}, without
            // indentation.
            if(srcData != null)
            {
                resValue = JsonConvert.SerializeObject(srcData);
            }
            if (!string.IsNullOrEmpty(TargetDataField))
            {
                // When TargetDataField is set, the target entry must already be a dictionary.
                var dic = context[TargetDataId] as IDictionary<string, object>;
                dic[TargetDataField] = resValue;
            }
            else
            {
                context[TargetDataId] = resValue;
            }
        }
    }
}
