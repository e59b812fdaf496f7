/*
 * Carries extra attributes of a department: its own id, the department id, validity start and end
 * times, opening date, service range, remark, and staff and bed counts. Each property wraps a
 * DictionaryModel entry. Unlike the other models, the keys here are mostly camelCase ("deptId",
 * "beginTime") rather than the property names, so code reading the dictionary directly must use
 * those spellings.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class DeptExtends : DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            get { return GetLong("id"); }
            set { SetValue(value, "id"); }
        }

        [JsonProperty]
        public long DeptId
        {
            get { return GetLong("deptId"); }
            set { SetValue(value, "deptId"); }
        }

        /// <summary>
        /// BeginTime, EndTime and OpenDate all use JavaDateTimeConvert for JSON instead of
        /// Newtonsoft's default date handling. Changing one without the others would mix date
        /// formats within one object.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime BeginTime
        {
            get { return GetDateTime("beginTime"); }
            set { SetValue(value, "beginTime"); }
        }

        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? EndTime
        {
            get { return GetDateTime("endTime"); }
            set { SetValue(value, "endTime"); }
        }

        [JsonProperty]
        public string Remark
        {
            // The key is "Remark", capitalised unlike every other key in this class, so dictionary
            // lookups must use that exact spelling.
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }

		[JsonProperty]
        public string ServiceRange
        {
            get { return GetString("serviceRange"); }
            set { SetValue(value, "serviceRange"); }
        }

		[JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime OpenDate
        {
            get { return GetDateTime("openDate"); }
            set { SetValue(value, "openDate"); }
        }

		[JsonProperty]
        public int AuthBedCount
        {
            get { return GetInt("authBedCount"); }
            set { SetValue(value, "authBedCount"); }
        }

		/// <summary>
		/// YbBedCount is a string read with GetString, while the other counts are ints. It cannot
		/// be used in arithmetic without parsing first.
		/// </summary>
		[JsonProperty]
        public string YbBedCount
        {
            get { return GetString("ybBedCount"); }
            set { SetValue(value, "ybBedCount"); }
        }

		[JsonProperty]
        public int DoctorCount
        {
            get { return GetInt("doctorCount"); }
            set { SetValue(value, "doctorCount"); }
        }

		[JsonProperty]
        public int MedicalCount
        {
            get { return GetInt("medicalCount"); }
            set { SetValue(value, "medicalCount"); }
        }

		[JsonProperty]
        public int NurseCount
        {
            get { return GetInt("nurseCount"); }
            set { SetValue(value, "nurseCount"); }
        }

		[JsonProperty]
        public int SkillCount
        {
            get { return GetInt("skillCount"); }
            set { SetValue(value, "skillCount"); }
        }
    }
}
