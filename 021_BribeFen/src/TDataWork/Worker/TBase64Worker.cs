/*
 * Reads one text field from a context entry, converts it to or from Base64 using a named text
 * encoding, and writes the result either into a field of another entry or as a whole entry. Run
 * finds the source through DataId and DataField, picks the direction from OpType, then stores the
 * result by TargetDataId and, if set, TargetDataField. Each setting lives in the base class's
 * keyed store under the same key as its JSON name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using BribeFen.TDataWork.Model;
using BribeFen.Utils;

namespace BribeFen.TDataWork.Worker
{
    public class TBase64Worker : ITDataWorker
    {
        /// <summary>
        /// 数据ID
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
        /// 数据字段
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

        /// <summary>
        /// 编码名称
        /// </summary>
        [JsonProperty("encoding_name")]
        public string EncodingName
        {
            get
            {
                return (string)GetValue("encoding_name");
            }
            set
            {
                SetValue(value, "encoding_name");
            }
        }

        /// <summary>
        /// 操作类型编码：encode: 编码  decode：解码
        /// </summary>
        [JsonProperty("op_type")]
        public string OpType
        {
            get
            {
                return GetString("op_type");
            }
            set
            {
                SetValue(value, "op_type");
            }
        }

        /// <summary>
        /// These defaults are set before the JSON settings are applied, so a configuration without
        /// encoding_name or op_type gets UTF-8 and encode.
        /// </summary>
        public TBase64Worker()
        {
            EncodingName = "UTF-8";
            OpType = "encode";
        }


        public override void Run(TDataWorkContext context)
        {
            //数据ID不存在
            if(string.IsNullOrEmpty(TargetDataId))
            {
                // With no target there is nowhere to write, so the whole step is skipped even when
                // the source exists.
                return;
            }
            var srcData = context[DataId];
            var value = "";
            //取文本值
            var resValue = "";
            if (!string.IsNullOrEmpty(DataField))
            {
                var dic = srcData as IDictionary<string, object>;
                if (dic != null && dic.ContainsKey(DataField))
                {
                    // A missing entry, an entry that is not a dictionary, a missing field or a
                    // null field value all leave the input empty, and an empty input gives an
                    // empty result.
                    value = dic[DataField]?.ToString();
                }
            }
            if(!string.IsNullOrEmpty(value))
            {
                var encoding = Encoding.GetEncoding(EncodingName);
                // Only the exact, case-sensitive string encode selects encoding, and any other
                // OpType decodes. For example, with UTF-8 the text hi gives the bytes 0x68 0x69,
                // which encode to aGk=.
                if ("encode".Equals(OpType))
                {
                    resValue = Convert.ToBase64String(encoding.GetBytes(value));
                }
                else
                {
                    // Input that is not valid Base64 throws FormatException here, and an unknown
                    // EncodingName has already thrown at GetEncoding.
                    var tmp = Convert.FromBase64String(value);
                    resValue = encoding.GetString(tmp);
                }
            }
            if(!string.IsNullOrEmpty(TargetDataField))
            {
                // The target entry must already be a dictionary here, and an empty result is still
                // written, replacing the earlier value.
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
