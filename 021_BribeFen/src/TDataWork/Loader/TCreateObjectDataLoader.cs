/*
 * Builds data for a work step from its own settings rather than from another source. By data_type
 * it returns a new object built from the configured fields, an array of such objects, or parsed
 * JSON text. DataFields supplies codes and default values, and array_size and json are read only
 * for their matching type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;

namespace BribeFen.TDataWork.Loader
{
    public class TCreateObjectDataLoader : ITDataLoader
    {
        public TCreateObjectDataLoader()
        {
            DataType = "object";
        }

        [JsonProperty("data_type")]
        public String DataType
        {
            get
            {
                return this.GetString("data_type");
            }
            set
            {
                this.SetValue(value, "data_type");
            }
        }

        /// <summary>
        /// A missing value reads as 0, which makes the array case return an empty list.
        /// </summary>
        [JsonProperty("array_size")]
        public Int32 ArraySize
        {
            get
            {
                return this.TryGetValue<Int32>(0, "array_size");
            }
            set
            {
                this.SetValue(value, "array_size");
            }
        }

        [JsonProperty("json")]
        public String Json
        {
            get
            {
                return this.GetString("json");
            }
            set
            {
                this.SetValue(value, "json");
            }
        }

        public override Object Load(TDataWorkContext context)
        {
            if("array".Equals(this.DataType))
            {
                List<Object> deserializeObjects = new List<Object>();

                // Each element is a separate object; ArraySize 3 yields three distinct expandos
                // holding the same defaults.
                for (Int32 i = 0; i < this.ArraySize; i++)
                {
                    deserializeObjects.Add(this.CreateObject());
                }

                return deserializeObjects;
            }
            else if("json".Equals(this.DataType))
            {
                // Parsed once untyped only to learn the JSON shape, then again into the concrete
                // type; a scalar or null top-level value falls through to null.
                Object jsonObj = JsonConvert.DeserializeObject(this.Json);

                if(jsonObj is JObject)
                {
                    // Nested objects and arrays inside stay as Newtonsoft JObject and JArray
                    // values.
                    Dictionary<String, Object> jsonObject = JsonConvert.DeserializeObject<Dictionary<String, Object>>(this.Json);

                    return jsonObject;
                }
                else if(jsonObj is JArray)
                {
                    List<Dictionary<String, Object>> jsonArray = JsonConvert.DeserializeObject<List<Dictionary<String, Object>>>(this.Json);

                    return jsonArray;
                }

                return null;
            }

            return this.CreateObject();
        }

        private Object CreateObject()
        {
            IDictionary<String, Object> dicObj = new ExpandoObject();

            // Fields without a Code are skipped; a repeated Code overwrites the earlier value, so
            // the last field wins.
            foreach (var item in this.DataFields.Where(df => !String.IsNullOrEmpty(df.Code)))
            {
                Object value = item.DefaultValue;

                // For array fields the default is JSON text parsed into a list, so a default of
                // [1,"a"] becomes a two-element list; an empty default keeps the raw value.
                if ("array".Equals(item.Type))
                {
                    if (!String.IsNullOrEmpty(item.DefaultValue?.ToString()))
                    {
                        value = JsonConvert.DeserializeObject<List<Object>>(item.DefaultValue.ToString());
                    }
                }

                dicObj[item.Code] = value;
            }

            return dicObj;
        }
    }  
}
