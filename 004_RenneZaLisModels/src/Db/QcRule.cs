/*
 * Holds one quality-control rule record as named values kept in the DbAttributeBaseModel base
 * rather than in fields of its own. Every getter and setter passes its own property name through
 * nameof to the base helpers, so the property name is the storage key. Reads go through GetString
 * or GetBool, and writes go through SetValue.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    public class QcRule : DbAttributeBaseModel
    {
        /// <summary>
        /// IsSelected is the only property here without JsonProperty and the only bool, read
        /// through GetBool, while every other property is a string read through GetString.
        /// </summary>
        public bool IsSelected
        { 
            get { return GetBool(nameof(IsSelected)); }
            set { SetValue(value, nameof(IsSelected)); }
        }

        /// <summary>
        /// Renaming any property here changes the nameof key given to GetString and SetValue, so a
        /// value stored under the old name would no longer be read back through it.
        /// </summary>
        [JsonProperty]
        public string Id
        { 
            get { return GetString(nameof(Id)); }
            set { SetValue(value, nameof(Id)); }
        }

        [JsonProperty]
        public string HospitalCode
        { 
            get { return GetString(nameof(HospitalCode)); }
            set { SetValue(value, nameof(HospitalCode)); }
        }

        [JsonProperty]
        public string Name
        { 
            get { return GetString(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }

        [JsonProperty]
        public string Abbreviation
        { 
            get { return GetString(nameof(Abbreviation)); }
            set { SetValue(value, nameof(Abbreviation)); }
        }

        /// <summary>
        /// NValue through LValue are seven plain strings, so any numeric use needs parsing by the
        /// caller, and nothing here checks what they contain.
        /// </summary>
        [JsonProperty]
        public string NValue
        { 
            get { return GetString(nameof(NValue)); }
            set { SetValue(value, nameof(NValue)); }
        }

        [JsonProperty]
        public string XValue
        { 
            get { return GetString(nameof(XValue)); }
            set { SetValue(value, nameof(XValue)); }
        }

        [JsonProperty]
        public string MValue
        { 
            get { return GetString(nameof(MValue)); }
            set { SetValue(value, nameof(MValue)); }
        }

        [JsonProperty]
        public string PValue
        { 
            get { return GetString(nameof(PValue)); }
            set { SetValue(value, nameof(PValue)); }
        }

        [JsonProperty]
        public string KValue
        { 
            get { return GetString(nameof(KValue)); }
            set { SetValue(value, nameof(KValue)); }
        }

        [JsonProperty]
        public string HValue
        { 
            get { return GetString(nameof(HValue)); }
            set { SetValue(value, nameof(HValue)); }
        }

        [JsonProperty]
        public string LValue
        { 
            get { return GetString(nameof(LValue)); }
            set { SetValue(value, nameof(LValue)); }
        }

        /// <summary>
        /// RuleFormat and RuleDescription are free text like the other strings, with no length or
        /// format check on set.
        /// </summary>
        [JsonProperty]
        public string RuleFormat
        { 
            get { return GetString(nameof(RuleFormat)); }
            set { SetValue(value, nameof(RuleFormat)); }
        }

        [JsonProperty]
        public string RuleDescription
        { 
            get { return GetString(nameof(RuleDescription)); }
            set { SetValue(value, nameof(RuleDescription)); }
        }
    }
}
