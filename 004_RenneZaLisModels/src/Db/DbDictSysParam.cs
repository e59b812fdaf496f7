/*
 * Holds one system parameter entry: a Code, Value, Name and Remark string tied to a HospitalCode,
 * plus an int IsUse flag. Each value is kept by the inherited DbAttributeBaseModel under its
 * property name and is exposed to Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System;
using System.Text;


namespace RenneZa.Lis.Models.Db {
    public class DbDictSysParam: DbAttributeBaseModel {
		
		
        [JsonProperty]
        public String Id {
            get => base.GetString(nameof(Id));
            set => SetValue(value, nameof(Id));
        }

        [JsonProperty]
        public String HospitalCode {
            get => base.GetString(nameof(HospitalCode));
            set => SetValue(value, nameof(HospitalCode));
        }

        [JsonProperty]
        public String Code {
            get => base.GetString(nameof(Code));
            set => SetValue(value, nameof(Code));
        }

        [JsonProperty]
        public String Value {
            get => base.GetString(nameof(Value));
            // Value is held as a string whatever it represents, so a caller must convert it to any
            // number or flag it needs.
            set => SetValue(value, nameof(Value));
        }

        [JsonProperty]
        public String Name {
            get => base.GetString(nameof(Name));
            set => SetValue(value, nameof(Name));
        }

        [JsonProperty]
        public String Remark {
            get => base.GetString(nameof(Remark));
            set => SetValue(value, nameof(Remark));
        }

        [JsonProperty]
        public int IsUse {
            get => base.GetInt(nameof(IsUse));
            set => SetValue(value, nameof(IsUse));
        }


    }
}
