/*
 * Holds a role record as keyed values in a DictionaryModel. Each property reads and writes the
 * base store under its own nameof key and is included in Newtonsoft serialization by JsonProperty.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db{
    public class BaseRole:DictionaryModel
    {
        [JsonProperty]
        public long RoleId {
            // RoleId uses GetLong and a non-nullable long, so it always yields a number, while
            // RoleKind below casts GetValue to int? and can be null.
            get { return GetLong(nameof(RoleId)); }
            set { SetValue(value, nameof(RoleId)); }
        }
        
        [JsonProperty]
        public string RoleName {
            get { return GetString(nameof(RoleName)); }
            set { SetValue(value, nameof(RoleName)); }
        }
        
        [JsonProperty]
        public int? RoleKind {
            get { return (int?)GetValue(nameof(RoleKind)); }
            set { SetValue(value, nameof(RoleKind)); }
        }
        
        [JsonProperty]
        public string PyCode {
            get { return GetString(nameof(PyCode)); }
            set { SetValue(value, nameof(PyCode)); }
        }
        
        [JsonProperty]
        public string IsUse {
            // IsUse is kept as a string here rather than the bool? with JavaBoolConvert used in
            // BaseRight, so callers work with its text rather than a boolean.
            get { return GetString(nameof(IsUse)); }
            set { SetValue(value, nameof(IsUse)); }
        }
        
        [JsonProperty]
        public string UseRange {
            get { return GetString(nameof(UseRange)); }
            set { SetValue(value, nameof(UseRange)); }
        }
        
        [JsonProperty]
        public string SubRange {
            get { return GetString(nameof(SubRange)); }
            set { SetValue(value, nameof(SubRange)); }
        }
        
        [JsonProperty]
        public string Memo {
            get { return GetString(nameof(Memo)); }
            set { SetValue(value, nameof(Memo)); }
        }
    }
}
