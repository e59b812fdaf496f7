/*
 * Fills a target record in the work context from a source set of records. The result can be a sum
 * or average, a single value, one projected row, a list of projected rows, or row values spread
 * over numbered fields. Run reads the target through DataId and the source through ListDataId, and
 * for the "list" fill type it blanks the numbered fields first. It then builds one group per
 * mapping, either from the whole source or by the value of GroupField, and writes each group
 * according to Aggregation and FillType. GetGroupKey supplies the grouping key, and
 * GetSelectMappingObj projects each source row through SelectMappings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using BribeFen.Model;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;

namespace RenneZa.BribeFen.Fragments.TDataWork.Worker
{
    public class TGroupSelectFillWorker : ITDataWorker
    {
        /// <summary>
        /// Both mapping dictionaries start empty, so Run can enumerate GroupMappings and look up
        /// SelectMappings even when the configuration sets neither.
        /// </summary>
        public TGroupSelectFillWorker()
        {
            GroupMappings = new Dictionary<string, string>();
            SelectMappings = new Dictionary<string, List<TKeyValue<string, string>>>();
        }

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

        [JsonProperty("list_data_id")]
        public string ListDataId
        {
            get
            {
                return GetString("list_data_id");
            }

            set
            {
                SetValue(value, "list_data_id");
            }
        }

        [JsonProperty("group_field")]
        public string GroupField { get => GetString("group_field"); set => SetValue(value, "group_field"); }

        [JsonProperty("group_type")]
        public string GroupType { get => GetString("group_type"); set => SetValue(value, "group_type"); }


        /// <summary>
        /// Keys are GroupField values to match and values are target field names; without
        /// GroupField only the values are used, as group names.
        /// </summary>
        [JsonProperty("group_mappings")]
        public Dictionary<string, string> GroupMappings { get => (Dictionary<string, string>)GetValue("group_mappings"); set => SetValue(value, "group_mappings"); }

        /// <summary>
        /// Keyed by target field; each pair maps a source key (Key) to an output key (Value, or Key
        /// when Value is empty). Aggregation and the "any" fill type read only the first pair's
        /// Key.
        /// </summary>
        [JsonProperty("select_mappings")]
        public Dictionary<string, List<TKeyValue<string, string>>> SelectMappings { get => (Dictionary<string, List<TKeyValue<string, string>>>)GetValue("select_mappings"); set => SetValue(value, "select_mappings"); }

        [JsonProperty("aggregation")]
        public string Aggregation { get => GetString("aggregation"); set => SetValue(value, "aggregation"); }

        [JsonProperty("fill_type")]
        public string FillType { get => GetString("fill_type"); set => SetValue(value, "fill_type"); }

        [JsonProperty("fill_args")]
        public string FillArgs { get => GetString("fill_args"); set => SetValue(value, "fill_args"); }

        public List<TKeyValue<string, string>> WorkerSelectMappings
        {
            get => (List<TKeyValue<string, string>>)GetValue("worker_select_mappings");
            set => SetValue(value, "worker_select_mappings");
        }

        public List<TDataField> SelectMappingFields
        {
            get => (List<TDataField>)GetValue("select_mapping_fields");
            set => SetValue(value, "select_mapping_fields");
        }

        public override void Run(TDataWorkContext context)
        {
            // If the context yields null for DataId, the run ends without writing anything.
            var obj = (IDictionary<string, object>)context[DataId];

            if (obj == null)
            {
                return;
            }

            // Numbered slots are reset to empty strings before any rows are read, so slots the
            // current rows do not reach end up blank. With start 1, count 3 and fields
            // {"name":"{0}_{1}"}, the template is formatted with the key and the position, giving
            // name_1, name_2 and name_3.
            if ("list".Equals(FillType))
            {
                var fillArgsObj = JsonConvert.DeserializeObject<JObject>(FillArgs);
                if (fillArgsObj == null)
                {
                    throw new Exception("list配置时参数不正确!");
                }
                int start = fillArgsObj.Value<int>("start");
                JObject fields = fillArgsObj.Value<JObject>("fields");
                int cnt = fillArgsObj.Value<int>("count");
                for (int i = 0; i < cnt; i++)
                {
                    foreach (var kv in fields)
                    {
                        var fieldKey = string.Format(fields.Value<string>(kv.Key), kv.Key, i + start);
                        obj[fieldKey] = "";
                    }
                }
            }

            // A single record is wrapped as a one-element list. Any other value, including null,
            // ends the run, after the list blanks above have already been written.
            var listObj = context[ListDataId];
            List<object> list = null;
            if (listObj is List<object>)
            {
                list = (List<object>)listObj;
            }
            else if (listObj is IDictionary<string, object>)
            {
                list = new List<object>() { listObj };
            }
            else
            {
                return;
            }

            // For plain list filling, with no aggregation and a fill type other than any or list,
            // each mapped target field starts as a fresh empty list, so groups append only to rows
            // from this run.
            if (!"any".Equals(FillType) && !"list".Equals(FillType) && string.IsNullOrEmpty(Aggregation))
            {
                foreach (var kv in GroupMappings)
                {
                    obj[kv.Value] = new List<IDictionary<string, object>>();
                }
            }

            // Every source item must be an IDictionary, or the cast throws when the sequence is
            // enumerated.
            IEnumerable<IDictionary<string, object>> ds = from d in list select (IDictionary<string, object>)d;

            IEnumerable<IGrouping<string, IDictionary<string, object>>> groups = null;

            // Without GroupField, each mapping with a non-empty target name receives the whole
            // source as one group keyed by that name. An empty source produces no group, so those
            // targets are left as set above.
            if (string.IsNullOrEmpty(GroupField))
            {
                List<IGrouping<string, IDictionary<string, object>>> tempList = new List<IGrouping<string, IDictionary<string, object>>>();
                foreach (var kv in GroupMappings)
                {
                    if(string.IsNullOrEmpty(kv.Value))
                    {
                        continue;
                    }
                    tempList.AddRange(ds.GroupBy(d => kv.Value));
                }
                groups = tempList;
            }
            else
            {
                // Rows are first grouped by their GroupField value, then each mapping collects
                // rows by GroupType. "self" takes the group whose key equals the mapping key.
                // "above" also takes groups whose key plus "|||" occurs in the mapping key, so
                // mapping key A|||B collects groups A|||B and A. "below" takes every group with a
                // non-empty key, whatever the mapping key is. Any other GroupType collects
                // nothing.
                List<IGrouping<string, IDictionary<string, object>>> parentGroups = new List<IGrouping<string, IDictionary<string, object>>>(ds.GroupBy(GetGroupKey));
                List<IGrouping<string, IDictionary<string, object>>> tempList = new List<IGrouping<string, IDictionary<string, object>>>();
                foreach (var kv in GroupMappings)
                {
                    List<IDictionary<string, object>> tempGroup = new List<IDictionary<string, object>>();
                    if ("self".Equals(GroupType))
                    {
                        var sg = parentGroups.Find(g => g.Key.Equals(kv.Key));
                        if (sg != null)
                        {
                            tempGroup.AddRange(sg);
                        }
                    }
                    else if ("above".Equals(GroupType))
                    {
                        foreach (var g in parentGroups.FindAll(g => g.Key.Equals(kv.Key) || kv.Key.Contains(g.Key + "|||")))
                        {
                            tempGroup.AddRange(g);
                        }
                    }
                    else if ("below".Equals(GroupType))
                    {
                        foreach (var g in parentGroups.FindAll(g => !string.IsNullOrEmpty(g.Key)))
                        {
                            tempGroup.AddRange(g);
                        }
                    }
                    // Regrouping under the constant target name yields one group keyed by the
                    // target field, or no group when nothing was collected. Mappings that share a
                    // target name produce separate groups, which are handled in turn.
                    tempList.AddRange(tempGroup.GroupBy(fg => kv.Value));
                }
                groups = tempList;
            }

            foreach (var group in groups)
            {
                string field = group.Key;

                // Groups whose target field has no SelectMappings entry are skipped entirely.
                if (SelectMappings.ContainsKey(field))
                {
                    if (!string.IsNullOrEmpty(Aggregation))
                    {
                        // The existing value is normalised to a decimal, with missing or blank
                        // values read as zero. Non-numeric text makes decimal.Parse throw. An
                        // Aggregation other than sum or avg leaves just this parsed value.
                        if (!obj.ContainsKey(field) || string.IsNullOrEmpty(obj[field]?.ToString()))
                        {
                            obj[field] = decimal.Zero;
                        }
                        else
                        {
                            obj[field] = decimal.Parse(obj[field].ToString());
                        }
                        if ("sum".Equals(Aggregation))
                        {
                            string sumField = SelectMappings[field][0].Key;
                            // Blank or missing source values count as zero. Rows with 2, blank and
                            // 4 give a sum of 6 and an average of 2. Groups here are never empty,
                            // so Average always has elements.
                            obj[field] = group.Select(d =>
                              {
                                  if (d.ContainsKey(sumField))
                                  {
                                      if (!string.IsNullOrEmpty(d[sumField]?.ToString()))
                                      {
                                          return decimal.Parse(d[sumField].ToString());
                                      }
                                  }
                                  return decimal.Zero;
                              }).Sum();
                        }
                        else if ("avg".Equals(Aggregation))
                        {
                            string avgField = SelectMappings[field][0].Key;
                            obj[field] = group.Select(d =>
                            {
                                if (d.ContainsKey(avgField))
                                {
                                    if (!string.IsNullOrEmpty(d[avgField]?.ToString()))
                                    {
                                        return decimal.Parse(d[avgField].ToString());
                                    }
                                }
                                return decimal.Zero;
                            }).Average();
                        }
                        continue;
                    }
                    if ("any".Equals(FillType))
                    {
                        // The target is cleared first. It receives the first row's value only when
                        // the first pair has no output name and that row holds the source key;
                        // otherwise it stays null.
                        obj[field] = null;
                        var result = group.FirstOrDefault();
                        if(result != null)
                        {
                            if(SelectMappings[field].Count >= 1 && string.IsNullOrEmpty(SelectMappings[field][0].Value))
                            {
                                string selectField = SelectMappings[field][0].Key;
                                if(result.ContainsKey(selectField))
                                {
                                    obj[field] = result[selectField];
                                }
                            }
                        }

                        continue;
                    }

                    List<IDictionary<string, object>> gr = new List<IDictionary<string, object>>();
                    if ("list".Equals(FillType))
                    {
                        // The existing value is reused as the list to extend. It is replaced by a
                        // new list only when it is missing, null or blank text, and a value of any
                        // other type makes the cast throw.
                        if (!obj.ContainsKey(field) || obj[field] == null || string.IsNullOrEmpty(obj[field].ToString()))
                        {
                            obj[field] = new List<IDictionary<string, object>>();
                        }
                        gr = (List<IDictionary<string, object>>)obj[field];
                    }
                    // Each row in the group is projected through the select mapping for this
                    // target field.
                    gr.AddRange(from row in @group
                                select GetSelectMappingObj(row, field)
                                );
                    // "obj" stores only the first projected row, or null when there is none.
                    if ("obj".Equals(FillType))
                    {
                        obj[field] = gr.FirstOrDefault();
                        continue;
                    }
                    else if ("any".Equals(FillType))
                    {
                        foreach (var kv in gr.FirstOrDefault())
                        {
                            obj[kv.Key] = kv.Value;
                        }
                        continue;
                    }
                    else if (!"list".Equals(FillType))
                    {
                        ((List<IDictionary<string, object>>)obj[field]).AddRange(gr);
                    }
                    else if ("list".Equals(FillType))
                    {
                        // FillArgs is parsed again here because the parse at the start of Run is
                        // local to that block.
                        var fillArgsObj = JsonConvert.DeserializeObject<JObject>(FillArgs);

                        int start = fillArgsObj.Value<int>("start");
                        JObject fields = fillArgsObj.Value<JObject>("fields");

                        int cnt = fillArgsObj.Value<int>("count");
                        // A positive count caps how many rows are written, and zero or less writes
                        // all rows. Five rows with count 3 write 3, and five rows with count 0
                        // write 5.
                        int count = cnt > 0 && gr.Count > cnt ? cnt : gr.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // Only projected keys listed in fields are written, each under its
                            // template formatted with the key and position. The projected keys are
                            // output names, so fields must use those names.
                            foreach (var kv in gr[i])
                            {
                                if (fields.ContainsKey(kv.Key))
                                {
                                    field = string.Format(fields.Value<string>(kv.Key), kv.Key, i + start);
                                    obj[field] = kv.Value;
                                }
                            }
                        }
                        // Positions from the row count up to count are blanked. With start 1,
                        // count 3 and one row, positions 2 and 3 become empty strings.
                        for (int i = gr.Count; i < cnt; i++)
                        {
                            foreach (var kv in fields)
                            {
                                field = string.Format(fields.Value<string>(kv.Key), kv.Key, i + start);
                                obj[field] = "";
                            }
                        }
                    }
                }
            }
        }

        private string GetGroupKey(IDictionary<string, object> d)
        {
            // A null field value becomes an empty key, which the "below" grouping excludes.
            return d[GroupField]?.ToString() ?? "";
        }

        /// <summary>
        /// With no pairs, the source row itself is returned, so later writes to it also change the
        /// source. Otherwise a new record is built. For example, pairs (name, title) and (id,
        /// empty) applied to {name: x} give {title: x, id: null}, because missing source keys map
        /// to null.
        /// </summary>
        IDictionary<string, object> GetSelectMappingObj(dynamic obj, string field)
        {
            List<TKeyValue<string, string>> mappingFields = SelectMappings[field];

            if (mappingFields.Count == 0)
            {
                return obj;
            }

            IDictionary<string, object> result = new Dictionary<string, object>();
            foreach (var mapping in mappingFields)
            {
                string k = string.IsNullOrEmpty(mapping.Value) ? mapping.Key : mapping.Value;
                result[k] = (mapping.Key != null && obj.ContainsKey(mapping.Key)) ? obj[mapping.Key] : null;
            }

            return result;
        }
    }
}
