/*
 * Base for configured loaders that pull data into a TDataWorkContext: its JSON fields bind to the
 * base model's keyed store, subclasses implement Load, and GetDataFieldsList reports which field
 * list this loader supplies under its data id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.Model;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork
{
    public abstract class ITDataLoader : TBindableModelBase
    {
        public ITDataLoader()
        {
            // These defaults hold when the JSON omits "enable" or "data_fields", so a loader
            // starts switched on and with an empty, non-null field list.
            IsEnable = true;
            DataFields = new List<TDataField>();
        }

        [JsonProperty("type")]
        public string Type
        {
            get => GetString(nameof(Type));
            set => SetValue(value, nameof(Type));
        }

        [JsonProperty("data_id")]
        public string DataId
        {
            get => GetString(nameof(DataId));
            set => SetValue(value, nameof(DataId));
        }

        [JsonProperty("data_fields")]
        public List<TDataField> DataFields
        {
            get => (List<TDataField>) GetValue(nameof(DataFields));
            set => SetValue(value, nameof(DataFields));
        }

        [JsonProperty("enable")]
        public bool IsEnable
        {
            get => GetBool(nameof(IsEnable));
            set => SetValue(value, nameof(IsEnable));
        }

        public abstract object Load(TDataWorkContext context);

        public virtual Dictionary<string, List<TDataField>> GetDataFieldsList(
            Dictionary<string, List<TDataField>> filled)
        {
            var list = new Dictionary<string, List<TDataField>>();
            // The filled argument is not read; a null or empty DataId yields an empty map,
            // otherwise a single entry such as "orders" mapped to DataFields.
            if (!string.IsNullOrEmpty(DataId))
                list[DataId] = DataFields;
            return list;
        }
    }
}
