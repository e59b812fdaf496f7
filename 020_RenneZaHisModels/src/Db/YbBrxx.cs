/*
 * Declares three flat data records that move fields to and from JSON. Each derives from
 * DictionaryModel and stores every property through its inherited getters and SetValue rather than
 * in backing fields. Newtonsoft's JsonProperty attributes fix the wire names, mostly camelCase,
 * and two custom converters are attached to the boolean and date fields. No type calls another;
 * they share only the base class and the converter types.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Every property here is a string except IsShow, HisJslsh and ValueNo. All of them read and
    /// write through the base class helpers, called with no key argument, so the storage key is
    /// decided inside DictionaryModel.
    /// </summary>
    public class YbMzJsxx02 : DictionaryModel
    {
        [JsonProperty("mzlsh")]
        public String Mzlsh
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("hospitalCode")]
        public String HospitalCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("grbm")]
        public String Grbm
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("ylType")]
        public String YlType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("ybJslsh")]
        public String YbJslsh
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("ybDjlsh")]
        public String YbDjlsh
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("code")]
        public String Code
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("name")]
        public String Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("value")]
        public String Value
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("valueCode")]
        public String ValueCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("groupId")]
        public String GroupId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("groupName")]
        public String GroupName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("showName")]
        public String ShowName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// JavaBoolConvert is attached only to this property, so every other member of the class
        /// goes through Newtonsoft's default handling.
        /// </summary>
        [JsonProperty("isShow")]
        [JsonConverter(typeof(JavaBoolConvert))]
        public Boolean? IsShow
        {
            // The cast unboxes whatever GetValue returns. A null entry yields null, and it throws
            // InvalidCastException if the stored object is not a boxed Boolean, for example a
            // string "true".
            get { return (Boolean?)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Typed as non-nullable long and read through GetLong, so unlike IsShow this member cannot
        /// hold null.
        /// </summary>
        [JsonProperty("hisJslsh")]
        public long HisJslsh
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// With no name argument, JsonProperty serializes under the member name itself, so this
        /// appears as "ValueNo" in JSON rather than in camelCase like its neighbours. The same
        /// holds for CENTRAL_MEDICAL_CODE below.
        /// </summary>
        [JsonProperty]
        public int ValueNo { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public string CENTRAL_MEDICAL_CODE { get => GetString(); set => SetValue(value); }
    }

    /// <summary>
    /// Id and PatientId are non-nullable long, while BldAmt and Idx are nullable Int32, so only the
    /// latter two can hold null.
    /// </summary>
    public class YbPatientBloodRec : DictionaryModel
    {
        [JsonProperty("id")]
        public long Id
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        [JsonProperty("hospCode")]
        public String HospCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("patientId")]
        public long PatientId
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        [JsonProperty("registerId")]
        public String RegisterId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("bldCat")]
        public String BldCat
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("bldAmt")]
        public Int32? BldAmt
        {
            // Unboxing to Int32? works only when the stored object is a boxed int or null. A boxed
            // long of 5, for example, would throw InvalidCastException here. Idx below behaves the
            // same way.
            get { return (Int32?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty("bldUnt")]
        public String BldUnt
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// A nullable DateTime paired with JavaDateTimeConvert; a null entry yields null through
        /// the cast below. YbPatientDiag.DiagDate, by contrast, is read with GetDateTime and is
        /// non-nullable.
        /// </summary>
        [JsonProperty("bldDate")]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? BldDate
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty("idx")]
        public Int32? Idx
        {
            get { return (Int32?)GetValue(); }
            set { SetValue(value); }
        }
    }

    /// <summary>
    /// Carries the same identity fields as YbPatientBloodRec (Id, PatientId, HospCode, RegisterId),
    /// with diagnosis fields in place of the blood fields.
    /// </summary>
    public class YbPatientDiag : DictionaryModel
    {
        [JsonProperty("id")]
        public long Id
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        [JsonProperty("patientId")]
        public long PatientId
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        [JsonProperty("hospCode")]
        public String HospCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("registerId")]
        public String RegisterId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("diagType")]
        public String DiagType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("diagCode")]
        public String DiagCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("diagName")]
        public String DiagName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty("admCondType")]
        public String AdmCondType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty("maindiagFlag")]
        public String MaindiagFlag
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty("idx")]
        public Int32? Idx
        {
            get { return (Int32?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Uses the same converter as BldDate, but this property is a non-nullable DateTime read
        /// through GetDateTime, so it cannot hold null.
        /// </summary>
        [JsonProperty("diagDate")]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime DiagDate
        {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }
	}
}
