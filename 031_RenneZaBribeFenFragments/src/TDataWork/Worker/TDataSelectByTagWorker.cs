/*
 * Copies a tag-selected subset of fields from one context entry (DataId) into another
 * (TargetDataId), either merging them into what the target already holds or replacing it. Run
 * looks up the field list for DataId, filters it by Tags, turns the source value into a list of
 * dictionaries, builds one new record per source record, then writes the result to the target.
 * GetDataFieldsList applies a similar tag filter to a supplied field map to report the target's
 * fields without touching any data. Settings are kept through the inherited GetString, GetBool and
 * SetValue under their JSON names.
 */
using System;
using System.Dynamic;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;
using BribeFen.Utils;

namespace RenneZa.BribeFen.Fragments.TDataWork.Worker
{
    public class TDataSelectByTagWorker : ITDataWorker
    {
        [JsonProperty("data_id")]
        public string DataId
        {
            get { return GetString("data_id"); }
            set { SetValue(value, "data_id"); }
        }
        /// <summary>
        /// use ';' split
        /// </summary>
        [JsonProperty("tags")]
        public string Tags
        {
            get { return GetString("tags"); }
            set { SetValue(value, "tags"); }
        }

        [JsonProperty("use_node_field_convert")]
        public bool IsUseNodeFieldConvert
        {
            get { return GetBool("use_node_field_convert"); }
            set { SetValue(value, "use_node_field_convert"); }
        }
        [JsonProperty("convert_to_string")]
        public bool IsConvertToString
        {
            get { return GetBool("convert_to_string"); }
            set { SetValue(value, "convert_to_string"); }
        }

        /// <summary>
        /// With no name given, Json.NET serializes this under the property name, which matches its
        /// store key.
        /// </summary>
        [JsonProperty]
        public string TargetDataId
        {
            get { return GetString("TargetDataId"); }
            set { SetValue(value, "TargetDataId"); }
        }
        [JsonProperty("set_value_type")]
        public string SetValueType
        {
            get { return GetString("set_value_type"); }
            set { SetValue(value, "set_value_type"); }
        }
        [JsonProperty("null_value_to_default")]
        public bool IsNullValueToDefault
        {
            get { return GetBool("null_value_to_default"); }
            set { SetValue(value, "null_value_to_default"); }
        }
        /// <summary>
        /// New workers default to merging into the target, as handled by the Set branch in Run.
        /// </summary>
        public TDataSelectByTagWorker()
        {
            this.SetValueType = "Set";
        }

        public override void Run(TDataWorkContext context)
        {
            // Run leaves the context unchanged when there is no target, no fields for DataId, no
            // field passing the tag filter, or no usable source records.
            if (string.IsNullOrEmpty(this.TargetDataId))
            {
                return;
            }
            var dataFields = context.GetDataFields(this.DataId);
            if (dataFields == null || dataFields.Count == 0)
            {
                return;
            }
            HashSet<string> fields = new HashSet<string>();
            // Tags are split on ';', so "a;b" gives {a, b}. With no tags, only untagged fields
            // pass; otherwise a field passes when its tag, with null taken as empty, is in the
            // set, so a trailing ';' also lets untagged fields through.
            if (!string.IsNullOrEmpty(this.Tags))
            {
                fields = new HashSet<string>(this.Tags.Split(';'));
            }
            dataFields = dataFields.FindAll(df =>
            {
                if (fields.Count == 0 && string.IsNullOrEmpty(df.Tag))
                {
                    return true;
                }
                return fields.Contains(df.Tag ?? "");
            });
            if (dataFields.Count == 0)
            {
                return;
            }
            // The source may be a list of dictionaries, a list of objects each cast to a
            // dictionary through dynamic, or a single dictionary, and only the single dictionary
            // leaves isList false. Any other value leaves objDatas null and ends the run.
            var obj = context[this.DataId];
            List<IDictionary<string, object>> objDatas = null;
            bool isList = false;
            if (obj is List<IDictionary<string, object>> list)
            {
                objDatas = list;
                isList = true;
            }
            else if (obj is List<object> objList)
            {
                objDatas = new List<IDictionary<string, object>>(objList.Select(d => (IDictionary<string, object>)(dynamic)d));
                isList = true;
            }
            else if (obj is IDictionary<string, object> dict)
            {
                objDatas = new List<IDictionary<string, object>>() { dict };
            }

            if (objDatas == null || objDatas.Count == 0)
            {
                return;
            }

            List<DataNodeField> nodeFields = dataFields.ToDataNodeFields();
            List<IDictionary<string, object>> datas = new List<IDictionary<string, object>>(objDatas.Select(d =>
            {
                IDictionary<string, object> newObj = null;
                // Either DataDriver.BuildObjectData shapes the record from the node fields, or
                // each field's Code is copied as it is, with a missing key giving null.
                if (this.IsUseNodeFieldConvert)
                {
                    newObj = DataDriver.BuildObjectData(nodeFields, d, this.IsConvertToString);
                }
                else
                {
                    newObj = new ExpandoObject();
                    foreach (var item in dataFields)
                    {
                        object originValue = null;
                        if (d.ContainsKey(item.Code))
                        {
                            originValue = d[item.Code];
                        }
                        // With IsNullValueToDefault, null and empty values take the field's
                        // DefaultValue, so an empty string with default "0" is stored as "0".
                        newObj[item.Code] = this.IsNullValueToDefault && string.IsNullOrEmpty(originValue?.ToString()) ? item.DefaultValue : originValue;
                    }
                }
                return newObj;
            }));
            // Set merges each new record's keys into the existing target record and keeps the
            // target's other keys; any other SetValueType replaces the target outright.
            if ("Set".Equals(SetValueType))
            {
                List<object> objs = new List<object>();
                for (int i = 0; i < datas.Count; i++)
                {
                    object valueJsonData = null;
                    if (isList)
                    {
                        // In list mode each record merges into the target's record at the same
                        // index; a missing target, record or non-dictionary one is replaced by a
                        // new dictionary.
                        var targetList = context.ValueOf<object>(this.TargetDataId) as System.Collections.IList;
                        valueJsonData = targetList != null && i < targetList.Count ? targetList[i] : null;
                    }
                    else
                    {
                        valueJsonData = context[this.TargetDataId];
                    }
                    var valueList = datas[i];
                    var valueObject = valueJsonData as IDictionary<string, object> ?? new Dictionary<string, object>();
                    foreach (var key in valueList.Keys)
                    {
                        valueObject[key] = valueList[key];
                    }
                    if (isList)
                    {
                        objs.Add(valueObject);
                    }
                    else
                    {
                        // In single mode datas holds exactly one record, so this assignment runs
                        // once.
                        context[this.TargetDataId] = valueObject;
                        // 只处理单条数据
                    }
                }
                if (isList)
                {
                    // The target list is replaced rather than edited: a target of 3 records merged
                    // with 2 source records ends up holding just the 2 merged ones.
                    context[this.TargetDataId] = objs;
                }
                return;
            }
            if (isList)
            {
                context[this.TargetDataId] = datas;
            }
            else
            {
                // Without Set, a single source yields its one built record rather than a one-item
                // list.
                context[this.TargetDataId] = datas.First();
            }
        }

        public override Dictionary<string, List<TDataField>> GetDataFieldsList(Dictionary<string, List<TDataField>> filled)
        {
            // Reports which fields the target will hold, based on the field map gathered so far;
            // with no TargetDataId, the base result is returned unchanged.
            if (string.IsNullOrEmpty(this.TargetDataId))
            {
                return base.GetDataFieldsList(filled);
            }
            Dictionary<string, List<TDataField>> dataFieldsList = new Dictionary<string, List<TDataField>>();
            // If DataId is unset or absent from filled, the result is an empty map with no entry
            // for the target.
            if (!string.IsNullOrEmpty(this.DataId) && filled.ContainsKey(this.DataId))
            {
                var dataFields = filled[this.DataId];
                HashSet<string> fields = new HashSet<string>();
                if (!string.IsNullOrEmpty(this.Tags))
                {
                    fields = new HashSet<string>(this.Tags.Split(';'));
                }
                dataFields = dataFields.FindAll(df =>
                {
                    if (fields.Count == 0 && string.IsNullOrEmpty(df.Tag))
                    {
                        return true;
                    }
                    // Unlike Run, an untagged field passes here only when Tags is empty, so an
                    // empty entry from a trailing ';' does not let it through.
                    return !string.IsNullOrEmpty(df.Tag) && fields.Contains(df.Tag);
                });
                dataFieldsList[this.TargetDataId] = dataFields;
            }
            
            return dataFieldsList;
        }
    }
}
