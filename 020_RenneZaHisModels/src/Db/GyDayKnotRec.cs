/*
 * Exposes a record of nullable money, count, code, status and date fields as typed properties over
 * key/value storage inherited from DictionaryModel. Each getter reads one string key and each
 * setter writes the same key, and that key repeats the property name. Json.NET picks up every
 * property through its [JsonProperty] mark. The five DateTime? members are serialized through
 * JavaDateTimeConvert. No property checks a range or computes one field from another, so any
 * relation between totals and their parts is left to the code that fills the record.
 */
using Newtonsoft.Json;
using System;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Declares no fields of its own, so all state lives in the inherited dictionary, and two
    /// properties given the same key string would read and write one shared value.
    /// </summary>
    public class GyDayKnotRec : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// The key literal is separate from the property name, so renaming the property does not
        /// rename the key that other readers of the same dictionary look up.
        /// </summary>
        [JsonProperty]
        public long? SerialNo
        {
            get
            {
                // The explicit cast is the only conversion applied, so a stored null comes back as
                // null, and any stored value must be one that casts to long?.
                return (long?)GetValue("SerialNo");
            }

            set
            {
                // SetValue takes the value first and the key second, the reverse of the getter's
                // lone key argument; swapping them would still compile because both calls accept a
                // string.
                SetValue(value, "SerialNo");
            }
        }

        /// <summary>
        /// Money fields use decimal?, which adds sums such as 0.10 + 0.20 to exactly 0.30, where
        /// double would not.
        /// </summary>
        [JsonProperty]
        public decimal? TotalFare
        {
            get
            {
                return (decimal?)GetValue("TotalFare");
            }

            set
            {
                SetValue(value, "TotalFare");
            }
        }

        [JsonProperty]
        public decimal? YjFare
        {
            get
            {
                return (decimal?)GetValue("YjFare");
            }

            set
            {
                SetValue(value, "YjFare");
            }
        }

        /// <summary>
        /// JavaDateTimeConvert replaces Json.NET's default ISO 8601 date handling for this member
        /// on both read and write; UpopTime, SkDate, RecDate and CheckDate carry the same
        /// converter, and other members use the defaults.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime? CreateTime
        {
            get
            {
                // An unset date comes back as a null DateTime?, so callers need to test HasValue
                // before reading the date.
                return (DateTime?)GetValue("CreateTime");
            }

            set
            {
                SetValue(value, "CreateTime");
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime? UpopTime
        {
            get
            {
                return (DateTime?)GetValue("UpopTime");
            }

            set
            {
                SetValue(value, "UpopTime");
            }
        }

        [JsonProperty]
        public string OperatorCode
        {
            get
            {
                // String members read through GetString instead of a cast, so any conversion of
                // the stored object to text is left to the base class helper.
                return GetString("OperatorCode");
            }

            set
            {
                SetValue(value, "OperatorCode");
            }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString("HospitalCode");
            }

            set
            {
                SetValue(value, "HospitalCode");
            }
        }

        [JsonProperty]
        public int? Status
        {
            get
            {
                // Status, DayKind, TypeId and CheckStatus cast to int? while counts such as MzNum
                // cast to long?, so a value stored under each key has to match the cast of its own
                // property.
                return (int?)GetValue("Status");
            }

            set
            {
                SetValue(value, "Status");
            }
        }

        [JsonProperty]
        public string SkOperator
        {
            get
            {
                return GetString("SkOperator");
            }

            set
            {
                SetValue(value, "SkOperator");
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime? SkDate
        {
            get
            {
                return (DateTime?)GetValue("SkDate");
            }

            set
            {
                SetValue(value, "SkDate");
            }
        }

        /// <summary>
        /// The Mz, Zy and Dep groups have the same shape, each with two string members followed by
        /// two long? members, so a change to one group usually has a counterpart in the other two.
        /// </summary>
        [JsonProperty]
        public string Mzpj
        {
            get
            {
                return GetString("Mzpj");
            }

            set
            {
                SetValue(value, "Mzpj");
            }
        }

        [JsonProperty]
        public string Mzzf
        {
            get
            {
                return GetString("Mzzf");
            }

            set
            {
                SetValue(value, "Mzzf");
            }
        }

        [JsonProperty]
        public long? Mzok
        {
            get
            {
                return (long?)GetValue("Mzok");
            }

            set
            {
                SetValue(value, "Mzok");
            }
        }

        [JsonProperty]
        public long? MzNum
        {
            get
            {
                return (long?)GetValue("MzNum");
            }

            set
            {
                SetValue(value, "MzNum");
            }
        }

        [JsonProperty]
        public string Zypj
        {
            get
            {
                return GetString("Zypj");
            }

            set
            {
                SetValue(value, "Zypj");
            }
        }

        [JsonProperty]
        public string Zyzf
        {
            get
            {
                return GetString("Zyzf");
            }

            set
            {
                SetValue(value, "Zyzf");
            }
        }

        [JsonProperty]
        public long? Zyok
        {
            get
            {
                return (long?)GetValue("Zyok");
            }

            set
            {
                SetValue(value, "Zyok");
            }
        }

        [JsonProperty]
        public long? ZyNum
        {
            get
            {
                return (long?)GetValue("ZyNum");
            }

            set
            {
                SetValue(value, "ZyNum");
            }
        }

        [JsonProperty]
        public string Deppj
        {
            get
            {
                return GetString("Deppj");
            }

            set
            {
                SetValue(value, "Deppj");
            }
        }

        [JsonProperty]
        public string Depzf
        {
            get
            {
                return GetString("Depzf");
            }

            set
            {
                SetValue(value, "Depzf");
            }
        }

        [JsonProperty]
        public long? Depok
        {
            get
            {
                return (long?)GetValue("Depok");
            }

            set
            {
                SetValue(value, "Depok");
            }
        }

        [JsonProperty]
        public long? DepNum
        {
            get
            {
                return (long?)GetValue("DepNum");
            }

            set
            {
                SetValue(value, "DepNum");
            }
        }

        /// <summary>
        /// DayKind, like Status, is a bare int? with no range check, so any integer or null can be
        /// stored.
        /// </summary>
        [JsonProperty]
        public int? DayKind
        {
            get
            {
                return (int?)GetValue("DayKind");
            }

            set
            {
                SetValue(value, "DayKind");
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            get
            {
                return (DateTime?)GetValue("RecDate");
            }

            set
            {
                SetValue(value, "RecDate");
            }
        }

        /// <summary>
        /// OpCode and OperatorCode use different keys, so setting one leaves the other unchanged.
        /// </summary>
        [JsonProperty]
        public string OpCode
        {
            get
            {
                return GetString("OpCode");
            }

            set
            {
                SetValue(value, "OpCode");
            }
        }

        /// <summary>
        /// TotalDep is stored on its own and is not derived from Depok, DepNum or any Dep string
        /// member.
        /// </summary>
        [JsonProperty]
        public decimal? TotalDep
        {
            get
            {
                return (decimal?)GetValue("TotalDep");
            }

            set
            {
                SetValue(value, "TotalDep");
            }
        }

        [JsonProperty]
        public decimal? Fare1
        {
            get
            {
                return (decimal?)GetValue("Fare1");
            }

            set
            {
                SetValue(value, "Fare1");
            }
        }

        [JsonProperty]
        public decimal? Fare2
        {
            get
            {
                return (decimal?)GetValue("Fare2");
            }

            set
            {
                SetValue(value, "Fare2");
            }
        }

        /// <summary>
        /// HzId reads through GetLong, while every other long? property here casts the result of
        /// GetValue, so this one member's read conversion is decided by the base class helper.
        /// </summary>
        [JsonProperty]
        public long? HzId
        {
            get
            {
                return GetLong("HzId");
            }

            set
            {
                SetValue(value, "HzId");
            }
        }

        [JsonProperty]
        public string Remark
        {
            get
            {
                return GetString("Remark");
            }

            set
            {
                SetValue(value, "Remark");
            }
        }

        /// <summary>
        /// TypeId keeps the same int? cast rule as Status, so storing a long under this key would
        /// not match the cast.
        /// </summary>
        [JsonProperty]
        public int? TypeId
        {
            get
            {
                return (int?)GetValue("TypeId");
            }

            set
            {
                SetValue(value, "TypeId");
            }
        }

        [JsonProperty]
        public decimal? FarePos
        {
            get
            {
                return (decimal?)GetValue("FarePos");
            }

            set
            {
                SetValue(value, "FarePos");
            }
        }

        [JsonProperty]
        public decimal? FareTpos
        {
            get
            {
                return (decimal?)GetValue("FareTpos");
            }

            set
            {
                SetValue(value, "FareTpos");
            }
        }

        [JsonProperty]
        public string CheckMan
        {
            get
            {
                return GetString("CheckMan");
            }

            set
            {
                SetValue(value, "CheckMan");
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime? CheckDate
        {
            get
            {
                return (DateTime?)GetValue("CheckDate");
            }

            set
            {
                SetValue(value, "CheckDate");
            }
        }

        [JsonProperty]
        public int? CheckStatus
        {
            get
            {
                return (int?)GetValue("CheckStatus");
            }

            set
            {
                SetValue(value, "CheckStatus");
            }
        }

        /// <summary>
        /// Nothing here sums WxFare, ZfbFare, FarePos, FareTpos, Fare1 or Fare2 into TotalFare, so
        /// a caller that changes one part must also set the total.
        /// </summary>
        [JsonProperty]
        public decimal? WxFare
        {
            get
            {
                return (decimal?)GetValue("WxFare");
            }

            set
            {
                SetValue(value, "WxFare");
            }
        }

        [JsonProperty]
        public decimal? ZfbFare
        {
            get
            {
                return (decimal?)GetValue("ZfbFare");
            }

            set
            {
                SetValue(value, "ZfbFare");
            }
        }

        /// <summary>
        /// CheckMan and CheckManId are separate keys with no link kept between them.
        /// </summary>
        [JsonProperty]
        public string CheckManId
        {
            get
            {
                return GetString("CheckManId");
            }

            set
            {
                SetValue(value, "CheckManId");
            }
        }

        /// <summary>
        /// The same holds for SkOperator and SkOperatorId, so a setter that updates the name and
        /// not the id leaves the two out of step.
        /// </summary>
        [JsonProperty]
        public string SkOperatorId
        {
            get
            {
                return GetString("SkOperatorId");
            }

            set
            {
                SetValue(value, "SkOperatorId");
            }
        }
    }
}
