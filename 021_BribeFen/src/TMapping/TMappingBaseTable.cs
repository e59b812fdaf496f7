/*
 * Defines JSON-bound configuration records: a table-mapping description plus per-control settings
 * for ComboBox and TextBox, with a converter that turns a JSON token into the matching
 * control-config subtype. Every property stores its value in the base class through SetValue under
 * a string key and reads it back with GetString, GetBool or GetValue, so the key passed to both
 * accessors must match. The converter picks the concrete type from the token's "type" field before
 * materializing it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using BribeFen.Model;
using BribeFen.Utils;

namespace BribeFen.TMapping
{
    #region  C L A S S  -  C T R L _ C O N F
    public class ComboBoxCtrlConf : CtrlConfBase
    {
        #region P R O P E R T I E S

        /// <summary>
        /// The JSON name and the storage key are the same snake_case string here, while the two
        /// properties below store under PascalCase keys.
        /// </summary>
        [JsonProperty("dict_key_binding")]
        public string DictKeyBinding { get { return GetString("dict_key_binding"); } set { SetValue(value, "dict_key_binding"); } }

        [JsonProperty("dict_value_binding")]
        public string DictValueBinding { get { return GetString("dict_value_binding"); } set { SetValue(value, "dict_value_binding"); } }

        [JsonProperty]
        public string SelectedValuePath { get { return GetString("SelectedValuePath"); } set { SetValue(value, "SelectedValuePath"); } }

        [JsonProperty]
        public string DisplayMemberPath { get { return GetString("DisplayMemberPath"); } set { SetValue(value, "DisplayMemberPath"); } }

        #endregion
    }

    public class TextBoxCtrlConf : CtrlConfBase
    {
        #region P R O P E R T I E S

        /// <summary>
        /// Serialized as "wrapping" but stored under "TextWrapping"; renaming either side alone
        /// leaves the other pointing elsewhere.
        /// </summary>
        [JsonProperty("wrapping")]
        public string TextWrapping { get { return GetString("TextWrapping"); } set { SetValue(value, "TextWrapping"); } }

        /// <summary>
        /// The cast to bool? keeps a missing or null entry as null, meaning unset rather than
        /// false.
        /// </summary>
        [JsonProperty("return")]
        public bool? AcceptsReturn { get { return (bool?)GetValue("AcceptsReturn"); } set { SetValue(value, "AcceptsReturn"); } }
        #endregion
    }

    /// <summary>
    /// Read-only polymorphic converter: it decides the subtype from a "type" discriminator in the
    /// JSON.
    /// </summary>
    public class CtrlConfJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Besides the three config types, string and JObject targets are also claimed, so any
            // property of those types on a serializer using this converter is routed through
            // ReadJson.
            return objectType == typeof(string) || objectType == typeof(SearchBoxCtrlConf) || objectType == typeof(ComboBoxCtrlConf) || objectType == typeof(TextBoxCtrlConf) || objectType == typeof(JObject);
        }

        /// <summary>
        /// With CanWrite false, Json.NET serializes these objects with its default writer and never
        /// calls WriteJson.
        /// </summary>
        public override bool CanWrite { get { return false; } }

        public override bool CanRead { get { return true; } }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loads the whole token first so the discriminator can be inspected before choosing
            // the type.
            JToken token = JToken.Load(reader);
            // A JSON null yields a null config.
            if (token.Type == JTokenType.Null)
                return null;
            // For example, {"type":"ComboBox", ...} selects ComboBoxCtrlConf; a missing or
            // unrecognized value falls to the unsupported branch.
            string ctype = token.Value<string>("type");
            Type stype = null;
            if ("SearchBox".Equals(ctype))
            {
                stype = typeof(SearchBoxCtrlConf);
            }
            else if ("ComboBox".Equals(ctype))
            {
                stype = typeof(ComboBoxCtrlConf);
            }
            else if ("TextBox".Equals(ctype))
            {
                stype = typeof(TextBoxCtrlConf);
            } else
            {
                // Unsupported
                return null;
            }
            if (token.Type == JTokenType.Object)
            {
                // ToObject(Type) builds its own default serializer, so settings of the outer
                // serializer are not applied to the subtype.
                return token.ToObject(stype);
            } else if (token.Type == JTokenType.String)
            {
                return token.ToObject(stype);
            }
            return serializer.Deserialize(reader);
        }
    }
    #endregion
    public class TMappingBaseTable : TModelBase
    {
        #region P R O P E R T I E S
        [JsonProperty("table_name")]
        public string TableName { get { return GetString("TableName"); } set { SetValue(value, "TableName"); } }

        [JsonProperty("table_code")]
        public string TableCode { get { return GetString("TableCode"); } set { SetValue(value, "TableCode"); } }


        [JsonProperty("mapping_table_name")]
        public string MappingTableName { get { return GetString("MappingTableName"); } set { SetValue(value, "MappingTableName"); } }

        [JsonProperty("mapping_table_code")]
        public string MappingTableCode { get { return GetString("MappingTableCode"); } set { SetValue(value, "MappingTableCode"); } }


        /// <summary>
        /// The API and flag properties keep their snake_case JSON names as storage keys, unlike the
        /// names and class properties above.
        /// </summary>
        [JsonProperty("upload_api")]
        public string UploadApi { get { return GetString("upload_api"); } set { SetValue(value, "upload_api"); } }

        [JsonProperty("delete_upload_api")]
        public string DeleteUploadApi { get { return GetString("delete_upload_api"); } set { SetValue(value, "delete_upload_api"); } }

        [JsonProperty("save_api")]
        public string SaveApi { get { return GetString("save_api"); } set { SetValue(value, "save_api"); } }

        [JsonProperty("query_api")]
        public string QueryApi { get { return GetString("query_api"); } set { SetValue(value, "query_api"); } }

        [JsonProperty("itmapping_interface_class")]
        public string ITMappingInterfaceClass { get { return GetString("ITMappingInterfaceClass"); } set { SetValue(value, "ITMappingInterfaceClass"); } }

        [JsonProperty("itmapping_object_class")]
        public string ITMappingObjectClass { get { return GetString("ITMappingObjectClass"); } set { SetValue(value, "ITMappingObjectClass"); } }

        [JsonProperty("is_do_save_after_uploaded")]
        public bool IsDoSaveAfterUploaded { get { return GetBool("is_do_save_after_uploaded"); } set { SetValue(value, "is_do_save_after_uploaded"); } }

        [JsonProperty("is_do_save_after_del_upload")]
        public bool IsDoSaveAfterDelUploaded { get { return GetBool("is_do_save_after_del_upload"); } set { SetValue(value, "is_do_save_after_del_upload"); } }

        [JsonProperty("is_sys")]
        public bool IsSys { get { return GetBool("is_sys"); } set { SetValue(value, "is_sys"); } }


        /// <summary>
        /// GetValue returns object; the cast passes null through but throws InvalidCastException if
        /// a different type was stored under "MappingList".
        /// </summary>
        [JsonProperty("mapping_list")]
        public List<MappingFieldObject> MappingList { get { return (List<MappingFieldObject>)GetValue("MappingList"); } set { SetValue(value, "MappingList"); } }

        [JsonProperty("tag")]
        public string Tag { get { return GetString("tag"); } set { SetValue(value, "tag"); } }

        /// <summary>
        /// Holds arbitrary view settings; values stay as whatever objects were stored, with no
        /// per-key typing.
        /// </summary>
        [JsonProperty("view_config")]
        public Dictionary<string, object> ViewConfig { get { return (Dictionary<string, object>)GetValue("view_config"); } set { SetValue(value, "view_config"); } }

        #endregion
    }
}
