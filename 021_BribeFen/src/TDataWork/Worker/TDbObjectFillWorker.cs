/*
 * Copies values from one set of rows into another set of rows, driven by a list of mappings. For
 * each mapping, Run can narrow the source rows to those tagged with the mapping's code. Then, for
 * every target row, it first tries the mapping's custom key-to-value table and otherwise looks up
 * a matching source row with Match, falling back to the mapping's default value. Settings on the
 * mapping override the worker-level field names of the same meaning. BuildDictIds walks a worker
 * tree and joins the codes of every mapping found.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    public class TDbObjectFillWorker : ITDataWorker
    {
        /// <summary>
        /// Starts FillMappings as an empty list so that a worker built in code, with no mappings
        /// set, can run without any.
        /// </summary>
        public TDbObjectFillWorker()
        {
            FillMappings = new List<TDbObjectFillMapping>();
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

        [JsonProperty("db_object_data_id")]
        public string DbObjectDataId
        {
            get
            {
                return GetString("db_object_data_id");
            }
            set
            {
                SetValue(value, "db_object_data_id");
            }
        }

        [JsonProperty("fill_value_code_field")]
        public string FillValueCodeField
        {
            get
            {
                return GetString("fill_value_code_field");
            }
            set
            {
                SetValue(value, "fill_value_code_field");
            }
        }

        [JsonProperty("fill_value_field")]
        public string FillValueField
        {
            get
            {
                return GetString("fill_value_field");
            }
            set
            {
                SetValue(value, "fill_value_field");
            }
        }

        [JsonProperty("fill_Field")]
        public string FillField
        {
            get
            {
                return GetString("fill_Field");
            }
            set
            {
                SetValue(value, "fill_Field");
            }
        }

        [JsonProperty("fill_mappings")]
        public List<TDbObjectFillMapping> FillMappings
        {
            get
            {
                return (List<TDbObjectFillMapping>)GetValue("fill_mappings");
            }
            set
            {
                SetValue(value, "fill_mappings");
            }
        }

        /// <summary>
        /// Kept under the "dyn_fields" key rather than a key named after the property, and nothing
        /// in Run reads it.
        /// </summary>
        public List<TDataField> FillMappingFields
        {
            get
            {
                return (List<TDataField>)GetValue("dyn_fields");
            }
            set
            {
                SetValue(value, "dyn_fields");
            }
        }

        public override void Run(TDataWorkContext context)
        {
            // Both row sets must be non-empty; if either is null or has no rows, Run ends without
            // changing anything.
            var fillDicts = context.GetDynamics(DataId);
            if (fillDicts == null || fillDicts.Count == 0)
            {
                return;
            }
            var dbObjs = context.GetDynamics(DbObjectDataId);
            if (dbObjs == null || dbObjs.Count == 0)
            {
                return;
            }
            // Converts the source rows once so that FindAll and Find can be used on them; each row
            // is treated as a name-to-value dictionary.
            var dictValues = new List<IDictionary<string, object>>(dbObjs.Select(d => (IDictionary<string, object>)d));
            // Mappings form the outer loop and rows the inner one, so a later mapping on the same
            // FieldCode matches against the value an earlier mapping already wrote.
            foreach (var m in FillMappings)
            {
                // Filtering applies only when both the worker's code field and the mapping's code
                // are set; otherwise every source row is a candidate.
                var filteredDictValues = string.IsNullOrEmpty(FillValueCodeField) || string.IsNullOrEmpty(m.FillValueCode) ? dictValues : dictValues.FindAll(fd => object.Equals(fd[FillValueCodeField], m.FillValueCode));
                //进行填值操作
                foreach (var fillDict in fillDicts)
                {
                    var data = (IDictionary<string, object>)fillDict;
                    //自定义的对象映射
                    if (m.CustomObjectMap != null)
                    {
                        string objKey = null;
                        foreach (var mapItem in m.CustomObjectMap)
                        {
                            // The map key is the left side of Match and the row's current value,
                            // as a string, is the right side. Under "contain1", for example, key
                            // "ABC" matches the value "B". The first matching key in enumeration
                            // order wins.
                            if (m.Match(mapItem.Key, data[m.FieldCode]?.ToString() ?? ""))
                            {
                                objKey = mapItem.Key;
                                break;
                            }
                        }
                        if (!string.IsNullOrEmpty(objKey))
                        {
                            var objCode = m.CustomObjectMap[objKey];
                            // "#NULL#" in the map stands for clearing the field, since it is
                            // written as null instead of as that text.
                            if ("#NULL#".Equals(objCode))
                            {
                                objCode = null;
                            }
                            data[m.FieldCode] = objCode;
                            // A custom-map hit replaces the lookup entirely, so neither the source
                            // rows nor DefaultFillValue are consulted for this row.
                            continue;
                        }
                    }

                    // The mapping's own field names take precedence over the worker-level ones,
                    // here and for fillField below.
                    var fillValueField = string.IsNullOrEmpty(m.FillValueField) ? FillValueField : m.FillValueField;
                    // With no match field configured, every row receives the first filtered source
                    // row, or no row if the filter found none. Otherwise the source row's value is
                    // the left side of Match and the target value is the right side.
                    var db = string.IsNullOrEmpty(fillValueField) ? filteredDictValues.FirstOrDefault() : filteredDictValues.Find(fd => m.Match(fd[fillValueField], data[m.FieldCode]));
                    if (db != null)
                    {
                        var fillField = string.IsNullOrEmpty(m.FillField) ? FillField : m.FillField;
                        if (string.IsNullOrEmpty(fillField))
                        {
                            // This return ends the whole Run, not just this row, so the remaining
                            // rows and mappings are left as they are.
                            return;
                        }
                        data[m.FieldCode] = db[fillField];
                    }
                    else if (!string.IsNullOrEmpty(m.DefaultFillValue))
                    {
                        data[m.FieldCode] = m.DefaultFillValue;
                    }
                }
            }
        }

        /// <summary>
        /// Recurses into nested TDataWorker containers and collects codes from every
        /// TDbObjectFillWorker in tree order. Each non-empty code is written as ",code;". The first
        /// character is then dropped, so codes A and B give "A;,B;". If no codes are found, the
        /// result is "".
        /// </summary>
        public static string BuildDictIds(TDataWorker root)
        {
            string ret = "";
            foreach (ITDataWorker w in root.Workers)
            {
                if (w is TDbObjectFillWorker)
                {
                    TDbObjectFillWorker fillWorker = w as TDbObjectFillWorker;
                    string dictIdList = "";
                    foreach (TDbObjectFillMapping mapping in fillWorker.FillMappings)
                    {
                        if (!string.IsNullOrEmpty(mapping.FillValueCode))
                        {
                            dictIdList += "," + mapping.FillValueCode + ";";
                        }
                    }
                    ret += dictIdList;
                }
                else if (w is TDataWorker)
                {
                    ret += BuildDictIds((TDataWorker)w);
                }
            }
            if (string.IsNullOrEmpty(ret))
            {
                return "";
            }
            return ret.Substring(1, ret.Length - 1);
        }
    }

    public class TDbObjectFillMapping : BribeFen.Model.TModelBase
    {
        /// <summary>
        /// 被填值的字段名
        /// </summary>
        [JsonProperty("field_code")]
        public string FieldCode
        {
            get
            {
                return GetString("field_code");
            }
            set
            {
                SetValue(value, "field_code");
            }
        }

        /// <summary>
        /// 只取与该值匹配的行进行填值
        /// </summary>
        [JsonProperty("fill_value_code")]
        public string FillValueCode
        {
            get
            {
                return GetString("fill_value_code");
            }
            set
            {
                SetValue(value, "fill_value_code");
            }
        }

        /// <summary>
        /// 默认的fillValue值，当没有取到时赋该值
        /// </summary>
        [JsonProperty("default_fill_value")]
        public string DefaultFillValue
        {
            get
            {
                return GetString("default_fill_value");
            }
            set
            {
                SetValue(value, "default_fill_value");
            }
        }

        /// <summary>
        /// 拿哪一个字段值填
        /// </summary>
        [JsonProperty("fill_Field")]
        public string FillField
        {
            get
            {
                return GetString("fill_Field");
            }
            set
            {
                SetValue(value, "fill_Field");
            }
        }

        /// <summary>
        /// 匹配填值，根据fill_value_field找到匹配的列再取匹配的列中fill_field的值
        /// </summary>
        [JsonProperty("fill_value_field")]
        public string FillValueField
        {
            get
            {
                return GetString("fill_value_field");
            }
            set
            {
                SetValue(value, "fill_value_field");
            }
        }

        /// <summary>
        /// 自定义对象映射
        /// </summary>
        [JsonProperty("custom_object_map")]
        public Dictionary<string, string> CustomObjectMap
        {
            get
            {
                return (Dictionary<string, string>)GetValue("custom_object_map");
            }
            set
            {
                SetValue(value, "custom_object_map");
            }
        }

        [JsonProperty("match_mode")]
        public string MatchMode
        {
            get
            {
                return GetString("match_mode");
            }
            set
            {
                SetValue(value, "match_mode");
            }
        }

        /// <summary>
        /// Compares two values under MatchMode. Empty mode means object.Equals. "contain1" means
        /// left's text contains right's text, and is false when right is empty or left is null.
        /// "contain2" is true on equality, or when either side's text contains the other's. For
        /// example, left "B" and right "ABC" pass through the third branch. Any other mode returns
        /// false.
        /// </summary>
        public bool Match(object left, object right)
        {
            if (string.IsNullOrEmpty(MatchMode))
            {
                return object.Equals(left, right);
            }
            if ("contain1".Equals(MatchMode))
            {
                if (string.IsNullOrEmpty(right?.ToString()))
                {
                    return false;
                }
                if (left == null)
                {
                    return false;
                }
                return left.ToString().Contains(right.ToString());
            }
            if ("contain2".Equals(MatchMode))
            {
                if (object.Equals(left, right))
                {
                    return true;
                }
                else if (!string.IsNullOrEmpty(right?.ToString()) && left != null && left.ToString().Contains(right.ToString()))
                {
                    return true;
                }
                else if (!string.IsNullOrEmpty(left?.ToString()))
                {
                    if (right == null)
                    {
                        return false;
                    }
                    return right.ToString().Contains(left.ToString());
                }
                return false;
            }
            return false;
        }

    }
}
