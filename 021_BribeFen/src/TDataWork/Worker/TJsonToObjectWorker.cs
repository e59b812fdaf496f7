/*
 * Parses JSON text stored in one field of a context entry into a dictionary, then stores that
 * dictionary either in a field of another entry or as a whole entry. Run skips everything when
 * TargetDataId is empty. Otherwise it reads DataId and DataField, parses the text, and writes by
 * TargetDataId and TargetDataField.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 字段值到对象转换器，字段值是JSON格式的文本
    /// </summary>
    public class TJsonToObjectWorker : ITDataWorker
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
            if(string.IsNullOrEmpty(TargetDataId))
            {
                return;
            }

            var srcData = context[DataId];
            //取文本值
            var value = "";
            IDictionary<string, object> resValue = null;
            if (!string.IsNullOrEmpty(DataField))
            {
                var dic = srcData as IDictionary<string, object>;
                if (dic != null && dic.ContainsKey(DataField))
                {
                   // Any field value is turned into text with ToString, so only a value that
                   // already holds the text of a JSON object parses below.
                   value = dic[DataField]?.ToString();
                }
            }      
            // Top-level properties become dictionary entries, and Newtonsoft returns nested
            // objects and arrays as JObject and JArray. Text that is not a JSON object throws.
            if(!string.IsNullOrEmpty(value))
            {
                //解析对象
                resValue = JsonConvert.DeserializeObject<Dictionary<string, object>>(value);
            }


            // An empty or missing source writes null, which clears the target's earlier value.
            // When a target field is named, the target entry must already be a dictionary.
            if(!string.IsNullOrEmpty(TargetDataField))
            {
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
