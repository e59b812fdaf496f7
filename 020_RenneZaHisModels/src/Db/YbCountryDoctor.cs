/*
 * Holds one doctor record as a set of JSON-serializable properties. No property has a backing
 * field: each getter and setter goes through the accessors inherited from DictionaryModel
 * (GetString, GetBool, GetValue and SetValue), so values live in the base class's store. Most
 * fields are plain strings. The flag and the record timestamp are typed values with custom JSON
 * converters.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 国家医保医师数据库模型
    /// </summary>
    public class YbCountryDoctor : DictionaryModel
    {
        /// <summary>
        /// Each property is marked with JsonProperty for Newtonsoft serialization. Getters pass no
        /// key, so the base class decides which stored entry a property maps to, and a property
        /// that was never set returns whatever the base accessor yields for a missing entry.
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DesignatedAgencyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        [JsonProperty]
        public string DesignatedAgencyName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DoctorCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Name
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Sex
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string IdentityType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string IdentityNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string State
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// StartDate and EndDate are kept as strings, unlike RecDate, so any text is stored as
        /// given and no date parsing or range check happens here.
        /// </summary>
        [JsonProperty]
        public string StartDate
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string EndDate
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string CertificateNumber
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string WorkHospitalName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string ProfessionalType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string ProfessionalRang
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string ProfessionalLevel
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string TechnicalPosition
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Stored through GetBool, while JSON reading and writing go through JavaBoolConvert
        /// instead of Newtonsoft's default bool handling.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsNurse
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string PyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string WbCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string YlType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Nullable, so a record with no timestamp keeps null rather than DateTime.MinValue. JSON
        /// conversion uses JavaDateTimeConvert, and storage uses the generic
        /// GetValue&lt;DateTime?&gt;.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? RecDate
        {
            get { return GetValue<DateTime?>(); }
            set { SetValue(value); }
        }
    }
}
