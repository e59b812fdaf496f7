/*
 * Takes the rows stored in the context under ListDataId, groups them by the GroupField value and
 * appends each group to list fields of the dictionary stored under DataId. GroupMappings maps a
 * group value to the name of its target field. SelectMappings can optionally project each row into
 * a new dictionary with renamed fields. Run first resets every mapped target to an empty list,
 * then routes each group through SelectData. If GroupField is empty, all rows form one group,
 * which is copied into every mapped target.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using BribeFen.Model;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;

namespace RenneZa.BribeFen.Fragments.TDataWork.Worker
{
    /// <summary>
    /// 分组选择到列表工作节点
    /// </summary>
    public class TGroupSelectToListWorker : ITDataWorker
    {
        public TGroupSelectToListWorker()
        {
            // Both mappings start empty so that Run can iterate them without null checks when
            // nothing is configured.
            GroupMappings = new Dictionary<string, string>();
            SelectMappings = new Dictionary<string, List<TKeyValue<string, string>>>();
        }

        [JsonProperty("data_id")]
        public string DataId { get => GetString(); set => this.SetValue(value); }

        [JsonProperty("list_data_id")]
        public string ListDataId { get => GetString(); set => this.SetValue(value); }

        [JsonProperty("group_field")]
        public string GroupField { get => GetString(); set => this.SetValue(value); }

        [JsonProperty("group_mappings")]
        public Dictionary<string, string> GroupMappings { get => (Dictionary<string, string>)GetValue(); set => this.SetValue(value); }

        [JsonProperty("select_mappings")]
        public Dictionary<string, List<TKeyValue<string, string>>> SelectMappings { get => (Dictionary<string, List<TKeyValue<string, string>>>)GetValue(); set => this.SetValue(value); }

        /// <summary>
        /// 获取或设置工作节点选择映射列表
        /// </summary>
        public List<TKeyValue<string, string>> WorkerSelectMappings { get => (List<TKeyValue<string, string>>)GetValue(); set => this.SetValue(value); }

        /// <summary>
        /// 获取或设置选择映射字段的定义列表
        /// </summary>
        public List<TDataField> SelectMappingFields { get => (List<TDataField>)GetValue(); set => this.SetValue(value); }

        public override void Run(TDataWorkContext context)
        {
            //如果存在分组选择的定义
            var list = context[ListDataId];
            List<object> ds = null;
            // A single dictionary is treated as a one-row list. Any other value, including null,
            // makes Run return before the data model is touched.
            if (list is List<object> _list) ds = _list;
            else if (list is IDictionary<string, object>) ds = new List<object>() { list };
            else return;

            var dataModel = (IDictionary<string, object>)context[DataId];
            foreach (var pair in GroupMappings)
            {
                // Resetting up front leaves targets whose group has no rows as empty lists rather
                // than stale values.
                dataModel[pair.Value] = new List<IDictionary<string, object>>();
            }
            // Every element must be a dictionary, otherwise the cast fails once grouping
            // enumerates it.
            var rList = ds.Select(d => (IDictionary<string, object>)d);
            IEnumerable<IGrouping<object, IDictionary<string, object>>> groupedList = null;
            if (string.IsNullOrEmpty(GroupField))
                groupedList = rList.GroupBy(d => (object)null);
            else
            {
                // Keys are compared as objects, so an int 1 and a string "1" form separate groups.
                groupedList = rList.GroupBy(d => d[GroupField]);
            }

            foreach (var gData in groupedList)
            {

                // Mapping lookup uses the string form, so both groups above would match mapping
                // "1" and append to the same target.
                var groupValue = gData.Key?.ToString();
                // This branch is only reached when GroupField is empty, where the single group's
                // key is always null.
                if (string.IsNullOrEmpty(GroupField) && gData.Key == null)
                {
                    //不采用分组映射
                    foreach (var pair in GroupMappings)
                    {
                        // Here the mapping key selects the projection, e.g. mappings
                        // {"a":"listA","b":"listB"} put all rows into listA projected by
                        // SelectMappings["a"] and into listB by ["b"].
                        SelectData(gData, pair.Key, dataModel, pair.Value);
                    }
                    continue;
                }
                // Groups whose value is null, empty or not mapped are dropped.
                if (!string.IsNullOrEmpty(groupValue) && GroupMappings.ContainsKey(groupValue))
                {
                    //匹配时
                    var pushDataName = GroupMappings[groupValue];
                    SelectData(gData, groupValue, dataModel, pushDataName);
                }
            }
        }

        private void SelectData(IGrouping<object, IDictionary<string, object>> gData, string fieldValue, IDictionary<string, object> data, string pushFieldName)
        {
            // Appends rather than replaces. A new list is created only when the target is missing,
            // null or has an empty string form.
            if (!data.ContainsKey(pushFieldName) || data[pushFieldName] == null || string.IsNullOrEmpty(data[pushFieldName].ToString()))
            {
                data[pushFieldName] = new List<IDictionary<string, object>>();
            }
            (data[pushFieldName] as List<IDictionary<string, object>>).AddRange(gData.Select(obj =>
            {
                if (SelectMappings.Count == 0 || !SelectMappings.ContainsKey(fieldValue) || SelectMappings[fieldValue].Count == 0)
                {
                    // Without a projection for this value, the row object itself is added, not a
                    // copy.
                    return obj;
                }
                var selectMappings = SelectMappings[fieldValue];
                IDictionary<string, object> d = new Dictionary<string, object>();
                foreach (var pair in selectMappings)
                {
                    // Key names the source field and Value the output name.
                    // {Key:"id",Value:"code"} gives d["code"]=obj["id"], and an empty Value keeps
                    // "id". Missing source fields yield null.
                    var desFieldName = string.IsNullOrEmpty(pair.Value) ? pair.Key : pair.Value;
                    d[desFieldName] = pair.Key != null && obj.ContainsKey(pair.Key) ? obj[pair.Key] : null;
                }
                return d;
            }));
        }
    }
}
