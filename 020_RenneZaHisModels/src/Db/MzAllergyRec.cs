/*
 * Holds one allergy record as keyed entries in the storage inherited from DictionaryModel,
 * exposing each entry as a typed property for Newtonsoft.Json. Every getter and setter uses nameof
 * of its own property as the key, so each property name and its stored key match. The numeric
 * properties are plain longs read through GetLong, the text properties go through GetString, and
 * RecDate alone is converted to and from JSON by JavaDateTimeConvert.
 */
namespace RenneZa.His.Models.Db
{
    using Newtonsoft.Json;
    using System;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Model;

    /// <summary>
    /// The class declares no fields, so all state lives in the base class's storage. Renaming a
    /// property also renames the key it reads and writes, because each key comes from nameof.
    /// </summary>
    public class MzAllergyRec : DictionaryModel
    {
        /// <summary>
        /// The empty public constructor gives Newtonsoft.Json a parameterless way to create the
        /// record before it assigns the deserialized properties.
        /// </summary>
        public MzAllergyRec()
        {
        }

        /// <summary>
        /// JsonProperty is given no name argument, so the JSON member name comes from the property
        /// name and the contract resolver. It also makes Newtonsoft.Json include the property even
        /// when members are serialized opt-in. The same pattern repeats on every property below.
        /// </summary>
        [JsonProperty]
        public long FlowNo
        {
            // FlowNo is a non-nullable long read through the typed GetLong helper, so this
            // property has no way to report an absent value as null.
            get
            {
                return GetLong(nameof(FlowNo));
            }
            set
            {
                // SetValue takes the value first and the key second, while the getters take only
                // the key.
                SetValue(value, nameof(FlowNo));
            }
        }

        [JsonProperty]
        public string RegisterId
        {
            get
            {
                return GetString(nameof(RegisterId));
            }
            set
            {
                SetValue(value, nameof(RegisterId));
            }
        }

        [JsonProperty]
        public string CardId
        {
            get
            {
                return GetString(nameof(CardId));
            }
            set
            {
                SetValue(value, nameof(CardId));
            }
        }

        [JsonProperty]
        public string YbCard
        {
            get
            {
                return GetString(nameof(YbCard));
            }
            set
            {
                SetValue(value, nameof(YbCard));
            }
        }

        [JsonProperty]
        public string SickName
        {
            get
            {
                return GetString(nameof(SickName));
            }
            set
            {
                SetValue(value, nameof(SickName));
            }
        }

        [JsonProperty]
        public string IdentifyType
        {
            get
            {
                return GetString(nameof(IdentifyType));
            }
            set
            {
                SetValue(value, nameof(IdentifyType));
            }
        }

        [JsonProperty]
        public string IdentifyCode
        {
            get
            {
                return GetString(nameof(IdentifyCode));
            }
            set
            {
                SetValue(value, nameof(IdentifyCode));
            }
        }

        [JsonProperty]
        public string AllergyRecord
        {
            get
            {
                return GetString(nameof(AllergyRecord));
            }
            set
            {
                SetValue(value, nameof(AllergyRecord));
            }
        }

        /// <summary>
        /// RecDate skips Newtonsoft's built-in date handling, and JavaDateTimeConvert reads and
        /// writes its JSON form. It is a non-nullable DateTime read through GetDateTime.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            get
            {
                return GetDateTime(nameof(RecDate));
            }
            set
            {
                SetValue(value, nameof(RecDate));
            }
        }

        /// <summary>
        /// OperatorId is a non-nullable long, unlike the nullable OperatorId in MzBigCaseRec.
        /// </summary>
        [JsonProperty]
        public long OperatorId
        {
            get
            {
                return GetLong(nameof(OperatorId));
            }
            set
            {
                SetValue(value, nameof(OperatorId));
            }
        }

        [JsonProperty]
        public string OperatorName
        {
            get
            {
                return GetString(nameof(OperatorName));
            }
            set
            {
                SetValue(value, nameof(OperatorName));
            }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString(nameof(HospitalCode));
            }
            set
            {
                SetValue(value, nameof(HospitalCode));
            }
        }
    }
}
