/*
 * Represents a department consultation record on DictionaryModel, with each property stored in the
 * base class under its JSON name. Id, the department codes, ApplyDoctorCode and Status are
 * non-nullable and read with typed getters. ConsultDoctorCode, OverDoctorCode and OverDate are
 * nullable and read through GetValue. All three dates carry JavaDateTimeConvert for their JSON
 * form.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class ZyDeptConsult : DictionaryModel
    {
        [JsonProperty("id")]
        public long Id
        {
            get
            {
                // Id here is a long read with GetLong, unlike the string Id of ZyCostOther and
                // ZyDictDeptZhuTuo, so code that handles several of these models cannot treat
                // their keys as one type.
                return GetLong("id");
            }
            set
            {
                SetValue(value, "id");
            }
        }

        [JsonProperty("hospital_code")]
        public string HospitalCode
        {
            get
            {
                return GetString("hospital_code");
            }
            set
            {
                SetValue(value, "hospital_code");
            }
        }

        [JsonProperty("dept_code")]
        public long DeptCode
        {
            get
            {
                return GetLong("dept_code");
            }
            set
            {
                SetValue(value, "dept_code");
            }
        }

        [JsonProperty("patient_code")]
        public string PatientCode
        {
            get
            {
                return GetString("patient_code");
            }
            set
            {
                SetValue(value, "patient_code");
            }
        }

        [JsonProperty("consult_dept_code")]
        public long ConsultDeptCode
        {
            get
            {
                return GetLong("consult_dept_code");
            }
            set
            {
                SetValue(value, "consult_dept_code");
            }
        }

        [JsonProperty("consult_doctor_code")]
        public long? ConsultDoctorCode
        {
            get
            {
                // ConsultDoctorCode is read through GetValue<long?>, so the property can return
                // null, whereas ApplyDoctorCode below is a plain long with no null state.
                return GetValue<long?>("consult_doctor_code");
            }
            set
            {
                SetValue(value, "consult_doctor_code");
            }
        }

        [JsonProperty("apply_doctor_code")]
        public long ApplyDoctorCode
        {
            get
            {
                return GetLong("apply_doctor_code");
            }
            set
            {
                SetValue(value, "apply_doctor_code");
            }
        }

        [JsonProperty("over_doctor_code")]
        public long? OverDoctorCode
        {
            get
            {
                // OverDoctorCode is nullable in the same way as ConsultDoctorCode, so callers must
                // check it for null before using it as a doctor code.
                return GetValue<long?>("over_doctor_code");
            }
            set
            {
                SetValue(value, "over_doctor_code");
            }
        }

        [JsonProperty("status")]
        public int Status
        {
            get
            {
                // Status is an int here, while ZyDictBed keeps its status as a long. This class
                // gives the value no meaning and accepts any int in the setter.
                return GetInt("status");
            }
            set
            {
                SetValue(value, "status");
            }
        }

        [JsonProperty("apply_date")]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime ApplyDate
        {
            get
            {
                // ApplyDate and CreateDate are non-nullable and read with GetDateTime, whereas
                // OverDate is DateTime? and read with GetValue, so only OverDate can report an
                // absent value as null.
                return GetDateTime("apply_date");
            }
            set
            {
                SetValue(value, "apply_date");
            }
        }

        [JsonProperty("over_date")]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OverDate
        {
            get
            {
                return GetValue<DateTime?>("over_date");
            }
            set
            {
                SetValue(value, "over_date");
            }
        }

        [JsonProperty("create_date")]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CreateDate
        {
            get
            {
                return GetDateTime("create_date");
            }
            set
            {
                SetValue(value, "create_date");
            }
        }
    }
}
