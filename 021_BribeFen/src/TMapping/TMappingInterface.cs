/*
 * Holds a mapping entry definition, keeps its values in the base model's keyed store, and turns it
 * into an export dictionary. Export passes every base table through SaveToNodeData. That method
 * normalises the table's coded fields in place, collects item-source cache names into a shared set
 * and fills in view settings. Export then packages the nodes with the parsed base dictionary and
 * the model itself. FromFile goes the other way, rebuilding models from the "model" entries of a
 * saved array.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.Model;
using Newtonsoft.Json.Linq;
using BribeFen.Utils;

namespace BribeFen.TMapping
{
    public class TMappingInterface:TModelBase
    {

        /// <summary>
        /// File dialog filter: the display label goes before the bar and the .tmap pattern after
        /// it.
        /// </summary>
        public static readonly string FileFilter = "映射入口文件|*.tmap";
        /// <summary>
        /// Seeds the list, the set and the base JSON so a fresh model exports without null
        /// collections or a null JSON string.
        /// </summary>
        public TMappingInterface() {
            BaseTableList = new List<TMappingBaseTable>();
            ItemsSourceCacheMap = new HashSet<string>();
            BaseDictJson = "";
        }

        /// <summary>
        /// 映射接口的名称
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            get { return GetString("name"); }
            set { SetValue(value, "name"); }
        }

        /// <summary>
        /// 映射接口的代码
        /// </summary>
        [JsonProperty("code")]
        public string Code
        {
            get { return GetString("code"); }
            set { SetValue(value, "code"); }
        }

        /// <summary>
        /// 基础数据定义Json
        /// </summary>
        [JsonProperty("base_dict_json")]
        public string BaseDictJson
        {
            get { return GetString("base_dict_json"); }
            set { SetValue(value, "base_dict_json"); }
        }

        /// <summary>
        /// 基础表
        /// </summary>
        [JsonProperty("base_table")]
        public List<TMappingBaseTable> BaseTableList
        {
            get { return (List<TMappingBaseTable>)this.GetValue("base_table"); }
            set { this.SetValue(value, "base_table"); }
        }

        /// <summary>
        /// Names of item-source caches referenced by search-box fields, filled in during export.
        /// </summary>
        [JsonProperty("items_source_cache_map")]
        public HashSet<string> ItemsSourceCacheMap
        {
            get { return (HashSet<string>) this.GetValue("items_source_cache_map"); }
            set { this.SetValue(value, "items_source_cache_map"); }
        }

        /// <summary>
        /// 字段设置大写
        /// </summary>
        [JsonProperty("is_upper_field")]
        public bool IsUpperField
        {
            get { return GetBool("is_upper_field"); }
            set { SetValue(value, "is_upper_field"); }
        }

        public Dictionary<string, object> Export()
        {
            var dict = new Dictionary<string, object>();
            dict["code"] = this.Code;
            dict["name"] = this.Name;
            var nodes = new List<object>();
            // The same set instance is handed to every table, so names collected from all tables
            // accumulate in it, and the HashSet drops duplicates.
            var itemsSourceCache = this.ItemsSourceCacheMap ?? new HashSet<string>();
            BaseTableList.ForEach(mtb =>
            {
                nodes.Add(SaveToNodeData(mtb, itemsSourceCache));
            });

            dict["nodes"] = nodes;
            // Base JSON that is empty or still carries the ReplaceBase64 marker is exported as an
            // empty dictionary instead of being parsed.
            if (!string.IsNullOrEmpty(BaseDictJson) && !BaseDictJson.Contains("ReplaceBase64"))
            {
                dict["base_dict"] =
                       Newtonsoft.Json.JsonConvert
                       .DeserializeObject<Dictionary<string, Dictionary<string, object>>>(BaseDictJson);
            }
            else
            {
                dict["base_dict"] = new Dictionary<string, object>();
            }
            // Writes the set back, so a null map is replaced by the newly filled set.
            this.ItemsSourceCacheMap = itemsSourceCache;
            // This entry is what FromFile later reads back.
            dict["model"] = this;
            return dict;
        }

        public Dictionary<string, object> SaveToNodeData(TMappingBaseTable mtb, HashSet<string> itemsSourceCache = null)
        {
            // Fields without a code are left out of the node. The kept ones are changed in place,
            // so uppercasing and cleared control types stay on the table's own field objects.
            var fields = mtb.MappingList.FindAll(f => !string.IsNullOrEmpty(f.Code));
            fields.ForEach(f =>
            {
                if (IsUpperField)
                {
                    f.Code = f.Code.ToUpper();
                }

                if (string.IsNullOrEmpty(f.CtrlType))
                {    
                    return;
                }           

                // A control type that has no configuration is cleared.
                if (f.CtrlConf == null)
                {
                    f.CtrlType = "";
                    return;
                }
                
                if (MappingFieldObject.Ctrl_Type_Croup.Equals(f.CtrlType))
                {
                    var cConf = f.CtrlConf as SearchBoxCtrlConf;
                    // Template placeholders are not collected: a value that starts with {{ or ends
                    // with }} is skipped.
                    if (cConf != null && !string.IsNullOrEmpty(cConf.ItemSourceCache) && !cConf.ItemSourceCache.StartsWith("{{") && !cConf.ItemSourceCache.EndsWith("}}"))
                    {
                        itemsSourceCache?.Add(cConf.ItemSourceCache);
                    }
                }

            });
            // Only visible fields count toward the line estimate.
            int count = fields.FindAll(f => !f.IsHidden).Count;
            string viewLayout = "v";
            if (mtb.ViewConfig == null)
            {
                // Without a view config, a default is stored on the table with three fields per
                // line, so 7 visible fields give 7 / 3 + 1 = 3 lines.
                JObject jobj = JsonConvert.DeserializeObject<JObject>("{'with_border':false,'is_all_show':true,'with_title':true}");
                jobj["line"] = JToken.FromObject(count / 3 + 1);
                mtb.ViewConfig = jobj.ToObject<Dictionary<string, object>>();
            }else if (mtb.ViewConfig.ContainsKey("view_layout_col"))
            {
                // A column layout marks the node as horizontal and leaves the config untouched.
                viewLayout = "h";
            }else if(mtb.ViewConfig.ContainsKey("is_all_show") && System.Object.Equals(mtb.ViewConfig["is_all_show"],true)){
                // Fields per line is half of border_left, and the cast expects a boxed long, as
                // Json.NET yields for integers: border_left 6 with 7 fields gives 7 / 3 + 1 = 3.
                mtb.ViewConfig["line"] =  count / ((long)mtb.ViewConfig["border_left"] / 2) + 1; //计算行数
            }

            return new Dictionary<string, object>()
            {
                {"code", mtb.MappingTableCode},
                {"name", mtb.MappingTableName},
                {"type", "lbl_mapping"},
                {"def_code", "m_mapping_item"},
                {"key", mtb.MappingTableCode},
                {"view_layout", viewLayout},
                {"view_config", mtb.ViewConfig},
                {"model", fields},
            };
        }

        public static List<TMappingInterface> FromFile(string file)
        {
            var tmapList = new List<TMappingInterface>();
            // The file holds a JSON array. Each element is cast to an object, and those without a
            // model key are dropped.
            var objs = JsonConvert.DeserializeObject<JArray>(ProjectUtil.ReadFile(file));
            for (int i = 0; i < objs.Count; i++)
            {
                var obj = (JObject)objs[i];
                // 含model的才是能用的tmap
                if (obj.ContainsKey("model"))
                {
                    tmapList.Add(obj.GetValue("model").ToObject<TMappingInterface>());
                }
            }
            return tmapList;
        }
    }
}
