/*
 * Defines a flat data record whose properties keep their values through helpers inherited from
 * DictionaryModel rather than through fields of their own. Every property carries JsonProperty, so
 * Newtonsoft.Json reads and writes it when the record is serialized or deserialized. The date and
 * bool members also name converters from RenneZa.Common.Converter, which decide how those values
 * appear in JSON. The getters and setters pass no field name, so the base class decides which
 * stored value each call uses. No property reads another, and no call order is needed.
 */
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    ///<summary>
    ///门诊字典医嘱模板明细:dict_yz_template_detail
    ///</summary>
    public class MzDictYzTemplateDetail : DictionaryModel
    {
        /// <summary>
        /// Does no work of its own, so any setup of the value store comes from the DictionaryModel
        /// constructor.
        /// </summary>
        public MzDictYzTemplateDetail()
        {
        }


        [JsonProperty]
        public long ModelId
        {
            // GetLong returns a non-nullable long, so what an unset ModelId reads as is decided by
            // the base class, not here.
            get { return GetLong(); }
            set { SetValue(value); }
        }


        [JsonProperty]
        public string YzCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        [JsonProperty]
        public string FyzCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// FlowNo uses the same non-nullable GetLong path as ModelId, so it can never read back as
        /// null.
        /// </summary>
        [JsonProperty]
        public long FlowNo
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string YzTypeCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string YzThing
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        [JsonProperty]
        public string ItemCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        [JsonProperty]
        public string DbNames
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// GetValue&lt;decimal?&gt; lets an unset quantity read as null, while non-nullable members
        /// such as FlowNo must always yield a number.
        /// </summary>
        [JsonProperty]
        public decimal? TotalNum
        {
            get { return GetValue<decimal?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string TotalUnit
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public decimal? SingleNum
        {
            get { return GetValue<decimal?>(); }
            set { SetValue(value); }
        }


        [JsonProperty]
        public string MeasureUnit
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// FuShu is a nullable int read through GetValue&lt;int?&gt;, so a missing value stays null
        /// instead of becoming zero.
        /// </summary>
        [JsonProperty]
        public int? FuShu
        {
            get { return GetValue<int?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DrugWayCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string FrequencyName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The department ids are nullable long?, while SendDoctorId below uses GetLong, so only
        /// the doctor id always reads as a number.
        /// </summary>
        [JsonProperty]
        public long? SendDeptId
        {
            get { return GetValue<long?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public long? ReceiveDeptId
        {
            get { return GetValue<long?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public long SendDoctorId
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string SendDoctorName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// JavaDateTimeConvert controls this date's JSON form. GetDateTime returns a non-nullable
        /// value, unlike InvalidDate and PerformDate, which can be null.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime SendDate
        {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// InvalidDoctorId, InvalidDoctorName and InvalidDate are all nullable or strings, so a
        /// record can carry none of them.
        /// </summary>
        [JsonProperty]
        public long? InvalidDoctorId
        {
            get { return GetValue<long?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string InvalidDoctorName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime? InvalidDate
        {
            get { return GetValue<System.DateTime?>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// PriceTang goes through GetInt, so it always reads as an int, even when no value has been
        /// set.
        /// </summary>
        [JsonProperty]
        public int PriceTang
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DoctorZt
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime? PerformDate
        {
            get { return GetValue<System.DateTime?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public long OperatorId
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string OperatorName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Status and PerformNum are plain ints, while PerformStatus below is int?, so only
        /// PerformStatus can report an absent value.
        /// </summary>
        [JsonProperty]
        public int Status
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int PerformNum
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? PerformStatus
        {
            get { return GetValue<int?>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// JavaBoolConvert controls the JSON form of this flag. GetBool gives a plain bool, while
        /// IsDispart and IsMrks are bool? and can be null.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsExpedited
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsDispart
        {
            get { return GetValue<bool?>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// MeterFactor and MzMeterFactor are separate nullable decimals, each kept under its own
        /// property with no link between them.
        /// </summary>
        [JsonProperty]
        public decimal? MeterFactor
        {
            get { return GetValue<decimal?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public decimal? MzMeterFactor
        {
            get { return GetValue<decimal?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string SpecialUsage
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? LiaoCheng
        {
            get { return GetValue<int?>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// UnitPrice is nullable, so code that works out amounts from it must handle null rather
        /// than assume zero.
        /// </summary>
        [JsonProperty]
        public decimal? UnitPrice
        {
            get { return GetValue<decimal?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? FareType
        {
            get { return GetValue<int?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Spec
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// PharmacyId and YjApplyId are optional long? references that read through
        /// GetValue&lt;long?&gt;.
        /// </summary>
        [JsonProperty]
        public long? PharmacyId
        {
            get { return GetValue<long?>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// IsMrks uses the same converter as the other bool members, but as bool? it can stay
        /// unset.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsMrks
        {
            get { return GetValue<bool?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public long? YjApplyId
        {
            get { return GetValue<long?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string CheckBody
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string CheckEq
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? YjType
        {
            get { return GetValue<int?>(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// IsPs is a string, not a bool, so it has no JavaBoolConvert and is stored and serialized
        /// as text.
        /// </summary>
        [JsonProperty]
        public string IsPs
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// DbId is a string, while the other id properties are long or long?, so it can't be
        /// compared with them without conversion.
        /// </summary>
        [JsonProperty]
        public string DbId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// GroupOrder is int?, so an unset order reads as null, and any sorting code must place
        /// nulls itself.
        /// </summary>
        [JsonProperty]
        public int? GroupOrder
        {
            get { return GetValue<int?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string FrequencyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public long? AssistexecDeptId
        {
            get { return GetValue<long?>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// MinPackageNum is a nullable decimal, paired with the two string members MinPackageName
        /// and MinPackageUnit.
        /// </summary>
        [JsonProperty]
        public decimal? MinPackageNum
        {
            get { return GetValue<decimal?>(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string MinPackageName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string MinPackageUnit
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// SelfFunded is an int? read through GetValue&lt;int?&gt;, not a bool, so it can hold any
        /// integer or null.
        /// </summary>
        [JsonProperty]
        public int? SelfFunded
        {
            get { return GetValue<int?>(); }
            set { SetValue(value); }
        }
    }
}
