/*
 * Represents a department's extended record (opening and validity dates, bed and staff counts,
 * remarks and upload tracking) as keyed entries in the inherited DictionaryModel store. Each
 * property maps to one camelCase key, and its getter and setter share the same literal, so
 * renaming the key in only one accessor stops the value from round-tripping. Every property
 * carries JsonProperty for Newtonsoft.Json, and the date properties are serialized through
 * JavaDateTimeConvert. Non-nullable values use the typed helpers GetLong, GetInt and GetDateTime,
 * while nullable ones unbox GetValue's result directly.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class GyDictDeptExtends : DictionaryModel
    {
        /// <summary>
        /// 上传状态（UploadStatus 的文本）：0 未上传，1 已上传
        /// </summary>
        public const string UploadStatus_0_WeiShangChuanSrt = "0";
        /// <summary>
        /// Both constants are text while UploadStatus is int?, so a stored status of 1 matches this
        /// constant only after conversion, for example UploadStatus?.ToString() == "1".
        /// </summary>
        public const string UploadStatus_1_YiShangChuanSrt = "1";

        [JsonProperty]
        public long Id
        {
            get
            {
                return this.GetLong("id");
            }
            set
            {
                this.SetValue(value, "id");
            }
        }

        [JsonProperty]
        public long DeptId
        {
            get
            {
                return this.GetLong("deptId");
            }
            set
            {
                this.SetValue(value, "deptId");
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

        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime BeginTime
        {
            get
            {
                return this.GetDateTime("beginTime");
            }
            set
            {
                this.SetValue(value, "beginTime");
            }
        }

        /// <summary>
        /// Unlike BeginTime, EndTime is nullable. Unboxing to DateTime? gives null for a null entry
        /// and throws InvalidCastException if the stored object is anything other than a boxed
        /// DateTime.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? EndTime
        {
            get
            {
                return (DateTime?)this.GetValue("endTime");
            }
            set
            {
                this.SetValue(value, "endTime");
            }
        }

        [JsonProperty]
        public string Remark
        {
            get
            {
                return this.GetString("remark");
            }
            set
            {
                this.SetValue(value, "remark");
            }
        }

        [JsonProperty]
        public string ServiceRange
        {
            get
            {
                return this.GetString("serviceRange");
            }
            set
            {
                this.SetValue(value, "serviceRange");
            }
        }

        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime OpenDate
        {
            get
            {
                return this.GetDateTime("openDate");
            }
            set
            {
                this.SetValue(value, "openDate");
            }
        }

        [JsonProperty]
        public int AuthBedCount
        {
            get
            {
                return this.GetInt("authBedCount");
            }
            set
            {
                this.SetValue(value, "authBedCount");
            }
        }

        /// <summary>
        /// Unboxing to int? requires the stored object to be a boxed int or null. A boxed long, for
        /// example, throws InvalidCastException, so keep writes going through this setter.
        /// </summary>
        [JsonProperty]
        public int? YbBedCount
        {
            get
            {
                return (int?)this.GetValue("ybBedCount");
            }
            set
            {
                this.SetValue(value, "ybBedCount");
            }
        }

        [JsonProperty]
        public int DoctorCount
        {
            get
            {
                return this.GetInt("doctorCount");
            }
            set
            {
                this.SetValue(value, "doctorCount");
            }
        }

        [JsonProperty]
        public int MedicalCount
        {
            get
            {
                return this.GetInt("medicalCount");
            }
            set
            {
                this.SetValue(value, "medicalCount");
            }
        }

        [JsonProperty]
        public int NurseCount
        {
            get
            {
                return this.GetInt("nurseCount");
            }
            set
            {
                this.SetValue(value, "nurseCount");
            }
        }

        [JsonProperty]
        public int SkillCount
        {
            get
            {
                return this.GetInt("skillCount");
            }
            set
            {
                this.SetValue(value, "skillCount");
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CareteDate
        {
            get
            {
                return this.GetDateTime("careteDate");
            }
            set
            {
                this.SetValue(value, "careteDate");
            }
        }

        /// <summary>
        /// Stored as int?, so a null entry reads back as null rather than 0. Callers can therefore
        /// tell an unset status apart from the value of the 0 constant, and the entry must hold a
        /// boxed int for the cast.
        /// </summary>
        [JsonProperty]
        public int? UploadStatus
        {
            get
            {
                return (int?)this.GetValue("uploadStatus");
            }
            set
            {
                this.SetValue(value, "uploadStatus");
            }
        }

        /// <summary>
        /// The unboxing cast succeeds only when the entry holds a boxed long or null. A boxed int
        /// written elsewhere would throw InvalidCastException.
        /// </summary>
        [JsonProperty]
        public long? UploadUserId
        {
            get
            {
                return (long?)this.GetValue("uploadUserId");
            }
            set
            {
                this.SetValue(value, "uploadUserId");
            }
        }

        /// <summary>
        /// Nullable like EndTime, so it reads back as null for a null entry instead of a default
        /// date.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UploadDate
        {
            get
            {
                return (DateTime?)this.GetValue("uploadDate");
            }
            set
            {
                this.SetValue(value, "uploadDate");
            }
        }
    }
}
