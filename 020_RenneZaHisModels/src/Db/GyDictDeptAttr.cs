/*
 * Holds a department's attribute values (code, name, service, in-use flag and hospital code) as
 * entries in the inherited DictionaryModel store. Each property reads and writes one camelCase
 * key, and JsonProperty on every property lets Newtonsoft.Json serialize them.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class GyDictDeptAttr : DictionaryModel
    {
        [JsonProperty]
        public string DeptCode
        {
            get
            {
                return this.GetString("deptCode");
            }
            set
            {
                this.SetValue(value, "deptCode");
            }
        }

        [JsonProperty]
        public string Name
        {
            get
            {
                return this.GetString("name");
            }
            set
            {
                this.SetValue(value, "name");
            }
        }

        [JsonProperty]
        public long? Service
        {
            get
            {
                // Unboxing GetValue's object straight to long? gives null for a null entry. It
                // throws InvalidCastException unless the stored value is a boxed long, so write
                // this key only through the setter or with long values.
                return (long?)this.GetValue("service");
            }
            set
            {
                this.SetValue(value, "service");
            }
        }

        [JsonProperty]
        public long IsUse
        {
            get
            {
                return this.GetLong("isUse");
            }
            set
            {
                this.SetValue(value, "isUse");
            }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return this.GetString("hospitalCode");
            }
            set
            {
                this.SetValue(value, "hospitalCode");
            }
        }
    }
}
