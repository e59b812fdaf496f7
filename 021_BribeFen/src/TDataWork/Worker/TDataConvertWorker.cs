/*
 * Converts one value held in the work context to the type named by TargetDataType and writes it
 * back to the place it was read from. That value is either the whole entry under DataId or one
 * field of a dictionary row stored there. Run picks a branch by exact, case-sensitive match on the
 * type name. Inside the branch it tries a direct type check, then fixed true/false text, then
 * parsing of the value's ToString text. A value that no step can convert, or a type name that
 * matches no branch, is written back unchanged rather than raising an error.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 数据转换
    /// </summary>
    public class TDataConvertWorker : ITDataWorker
    {
        /// <summary>
        /// 数据Key
        /// </summary>
        [JsonProperty("data_id")]
        public String DataId
        {
            get { return GetString("DataId"); }
            set { SetValue(value, "DataId"); }
        }

        /// <summary>
        /// 要操作的数据字段
        /// </summary>
        [JsonProperty("data_field")]
        public String DataFiled
        {
            get { return GetString("DataFiled"); }
            set { SetValue(value, "DataFiled"); }
        }

        /// <summary>
        /// 目标数据类型
        /// </summary>
        [JsonProperty("target_data_type")]
        public String TargetDataType
        {
            get { return GetString("TargetDataType"); }
            set { SetValue(value, "TargetDataType"); }
        }

        /// <inheritdoc />
        public override void Run(TDataWorkContext context)
        {
            // The entry is read once. When DataFiled is set, the same row object is later updated
            // in place, so the context entry itself is not replaced.
            var obj = context[DataId];

            object data = obj;
            if (!String.IsNullOrEmpty(DataFiled))
            {
                // With a field named, the entry must be an IDictionary row; any other object makes
                // this cast throw.
                var dataRow = (IDictionary<String, Object>)obj;
                data = dataRow[DataFiled];
            }

            if ("int".Equals(TargetDataType))
            {
                if (data is int)
                {
                    var intVal = (int)data;
                    data = intVal;
                }
                else if (data is bool)
                {
                    var boolVal = (bool)data;
                    // A bool maps to 1 or 0, so true becomes the int 1.
                    data = boolVal ? 1 : 0;
                }
                else if ("true".Equals(data != null ? data.ToString() : null))
                {
                    // Only the exact lowercase text "true" or "false" reaches these two branches;
                    // a real bool was handled just above.
                    data = 1;
                }
                else if ("false".Equals(data != null ? data.ToString() : null))
                {
                    data = 0;
                }
                else if (Int32.TryParse(data != null ? data.ToString() : null, out var intVal))
                {
                    // Text that parses as an int, such as "42", becomes 42; anything else, null
                    // included, is left as it was.
                    data = intVal;
                }
            }
            else if ("bool".Equals(TargetDataType))
            {
                int intVal;
                // Numbers map to bool by a nonzero test: 5 and -1 become true and 0 becomes false,
                // whether given as an int or as text like "0".
                if (data is int)
                {
                    intVal = (int)data;
                    data = intVal != 0;
                }
                else if (Int32.TryParse(data != null ? data.ToString() : null, out intVal))
                {
                    data = intVal != 0;
                }
                else if (!(data is bool))
                {
                    // Remaining values go to Boolean.TryParse, which accepts "True" or "false" in
                    // any letter case; a value that is already a bool skips this and is kept.
                    if (Boolean.TryParse(data != null ? data.ToString() : null, out var boolVal))
                    {
                        data = boolVal;
                    }
                }
            }
            else if ("double".Equals(TargetDataType))
            {
                if (data is double)
                {
                    var doubleVal = (double)data;
                    data = doubleVal;
                }
                else if (data is bool)
                {
                    // As in the int branch, a bool or true/false text becomes the boxed int 1 or 0
                    // here.
                    var boolVal = (bool)data;
                    data = boolVal ? 1 : 0;
                }
                else if ("true".Equals(data != null ? data.ToString() : null))
                {
                    data = 1;
                }
                else if ("false".Equals(data != null ? data.ToString() : null))
                {
                    data = 0;
                }
                else if (Double.TryParse(data != null ? data.ToString() : null, out var doubleVal))
                {
                    data = doubleVal;
                }
            }
            else if ("string".Equals(TargetDataType))
            {
                // Null stays null instead of becoming an empty string.
                data = data != null ? data.ToString() : null;
            }
            else if ("long".Equals(TargetDataType))
            {
                if (data is long)
                {
                    var longVal = (long)data;
                    data = longVal;
                }
                else if (data is bool)
                {
                    // A bool or true/false text again becomes the boxed int 1 or 0.
                    var boolVal = (bool)data;
                    data = boolVal ? 1 : 0;
                }
                else if ("true".Equals(data != null ? data.ToString() : null))
                {
                    data = 1;
                }
                else if ("false".Equals(data != null ? data.ToString() : null))
                {
                    data = 0;
                }
                else if (Int64.TryParse(data != null ? data.ToString() : null, out var longVal))
                {
                    data = longVal;
                }
            }
            else if ("date".Equals(TargetDataType))
            {
                if (data is DateTime)
                {
                    // Only the day is kept; the time part is set to midnight.
                    data = ((DateTime)data).Date;
                }
                else if (DateTime.TryParse(data != null ? data.ToString() : null, out var dateVal))
                {
                    // DateTime.TryParse reads the text using the current culture, so the accepted
                    // formats depend on it.
                    data = dateVal.Date;
                }
            }
            else if ("datetime".Equals(TargetDataType))
            {
                if (data is DateTime)
                {
                    var dt = (DateTime)data;
                    data = dt;
                }
                else if (DateTime.TryParse(data != null ? data.ToString() : null, out var dateVal))
                {
                    data = dateVal;
                }
            }
            else if ("array".Equals(TargetDataType))
            {
                // An existing array is kept as is; every other value, null included, is wrapped in
                // a one-element object array.
                if (!(data is Array))
                {
                    data = new Object[] { data };
                }
            }

            // The result goes back where it was read from: into the row's field, or over the
            // context entry.
            if (!String.IsNullOrEmpty(DataFiled))
            {
                var dataRow = (IDictionary<String, Object>)obj;
                dataRow[DataFiled] = data;
            }
            else
            {
                context[DataId] = data;
            }
        }
    }
}
