/*
 * Keeps a list of field lists, keyed by data id, in step with the DataIds dictionary. When a
 * change to DataIds is reported, the list is rebuilt in the dictionary's order. Entries whose key
 * is still present are reused, new keys get a list from an overridable hook, and entries for
 * removed keys are dropped. Setting CurDataId selects the matching entry into CurDataFields.
 * GetDataFieldsList hands the list out as a dictionary.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BribeFen.Model;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Pusher
{
    public abstract class TDataFieldPusher : ITDataPusher
    {
        [JsonProperty(PropertyName = "data_ids")]
        public Dictionary<string, string> DataIds
        {
            get => (Dictionary<string, string>) GetValue();
            set => SetValue(value);
        }

        [JsonProperty(PropertyName = "data_fields_list")]
        public List<TKeyValue<string, List<TDataField>>> DataFieldsList
        {
            get => (List<TKeyValue<string, List<TDataField>>>)GetValue();
            set => SetValue(value);
        }

        public string CurDataId
        {
            get => GetString();
            set
            {
                SetValue(value);
                if (!string.IsNullOrEmpty(value))
                {
                    // Find gives null when no entry has this key, so CurDataFields is then
                    // cleared. A null or empty id leaves CurDataFields as it was.
                    CurDataFields = DataFieldsList?.Find(df=> df.Key.Equals(value));
                }
            }
        }

        public TKeyValue<string, List<TDataField>> CurDataFields
        {
            get => (TKeyValue<string, List<TDataField>>)GetValue();
            set => SetValue(value);
        }

        public TDataFieldPusher()
        {
            DataIds = new Dictionary<string, string>();
            DataFieldsList = new List<TKeyValue<string, List<TDataField>>>();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            base.OnPropertyChanged(propertyName);
            if ("DataIds".Equals(propertyName))
            {
                // The stored value is read through KeyValues rather than the DataIds getter. No
                // rebuild happens while DataFieldsList is null.
                if (KeyValues["DataIds"] is Dictionary<string, string> values && DataFieldsList != null)
                {
                    var list = new List<TKeyValue<string, List<TDataField>>>();
                    foreach (var kv in values)
                    {
                        // Example: DataIds has keys a and c, and the list holds a and b. The new
                        // list is a (the same object) followed by a fresh c, and b is gone.
                        var dataFields = DataFieldsList.Find(df => df.Key.Equals(kv.Key));
                        if (dataFields != null)
                        {
                            list.Add(dataFields);
                        }
                        else
                        {
                            list.Add( new TKeyValue<string, List<TDataField>>
                            {
                                Key = kv.Key,
                                Value = OnAddDataFields(kv.Key)
                            });
                        }
                    }
                    // Assigning a new list means CurDataFields may still point at an entry that is
                    // no longer in the list.
                    DataFieldsList = list;
                }
            }
        }

        /// <summary>
        /// The base version returns an empty list. Subclasses can override it to prefill fields for
        /// a newly added data id.
        /// </summary>
        protected virtual List<TDataField> OnAddDataFields(string dataId)
        {
            return new List<TDataField>();
        }

        public override Dictionary<string, List<TDataField>> GetDataFieldsList(Dictionary<string, List<TDataField>> filled)
        {
            // ToDictionary throws if two entries share a key. Returns null when the list is null.
            return DataFieldsList?.ToDictionary(k => k.Key, v => v.Value);
        }
    }
}
