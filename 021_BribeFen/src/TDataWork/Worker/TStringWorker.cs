/*
 * For each dynamic record that the context holds under DataId, reads one field as a string. For
 * the "split" operation, it cuts that string on the first character of OpArgs and writes the
 * pieces into the fields named in TargetDataFields. Those fields are on the record itself, or on
 * the context object named by TargetDataId. Any other OpType changes nothing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BribeFen.TDataWork.Worker
{
    public class TStringWorker : ITDataWorker
    {
        [JsonProperty(PropertyName = "data_id")]
        public string DataId
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty(PropertyName = "data_field")]
        public string DataField
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty(PropertyName = "op_type")]
        public string OpType
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty(PropertyName = "op_args")]
        public string OpArgs
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty(PropertyName = "target_data_id")]
        public string TargetDataId
        {
            get => GetString();
            set => SetValue(value);
        }

        [JsonProperty(PropertyName = "target_data_fields")]
        public string TargetDataFields
        {
            get => GetString();
            set => SetValue(value);
        }

        public override void Run(TDataWorkContext context)
        {
            var list = context.GetDynamics(DataId);
            if (list.Count == 0)
            {
                return;
            }

            foreach (dynamic item in list)
            {
                // Each record is used as a string-keyed dictionary. If DataField is not a key, the
                // indexer throws rather than skipping the record. A null or empty value does skip
                // it.
                IDictionary<string, object> dict = item;
                var dValue = dict[DataField]?.ToString();
                if (string.IsNullOrEmpty(dValue))
                {
                    continue;
                }
                IDictionary<string, object> tDict = dict;
                if (!string.IsNullOrEmpty(TargetDataId))
                {
                    // The target is looked up again for every record. If it is not a string-keyed
                    // dictionary, that record is skipped.
                    if (!(context[TargetDataId] is IDictionary<string, object> sDict))
                    {
                        continue;
                    }
                    tDict = sDict;
                }

                if ("split".Equals(OpType))
                {
                    // Only OpArgs[0] is used as the separator, so OpArgs must hold at least one
                    // character. Example: value "12-34", OpArgs "-" and TargetDataFields "x;y;z"
                    // give x="12" and y="34", while z is left untouched.
                    var splitValue = dValue.Split(OpArgs[0]);
                    var tFields = TargetDataFields.Split(';');
                    for (var i = 0; i < tFields.Length; i++)
                    {
                        // Target fields beyond the number of pieces keep their old values, and
                        // pieces beyond the number of fields are dropped.
                        if (splitValue.Length > i)
                        {
                            tDict[tFields[i]] = splitValue[i];
                        }
                    }
                }
            }
        }
    }
}
