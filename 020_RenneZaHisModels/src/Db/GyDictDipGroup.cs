/*
 * Defines a DictionaryModel record whose properties keep no fields of their own. Each property
 * reads and writes an entry in inherited storage through GetString, GetValue and SetValue, keyed
 * by a column-style name. The JsonProperty attributes let Newtonsoft.Json serialize these computed
 * properties. The two timestamps also pass through JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class GyDictDipGroup : DictionaryModel
    {
        [JsonProperty]
        public string HospitalCode
        {
            // The getter and setter must use the same key string; if only one is changed, reads
            // and writes go to different entries.
            get { return GetString("Hospital_Code"); }
            set { SetValue(value, "Hospital_Code"); }
        }


        [JsonProperty]
        public string AreaCode
        {
            get { return GetString("Area_Code"); }
            set { SetValue(value, "Area_Code"); }
        }

        [JsonProperty]
        public string DipVersion
        {
            get { return GetString("Dip_Version"); }
            set { SetValue(value, "Dip_Version"); }
        }

        [JsonProperty]
        public string Id
        {
            // The key is "ID" in capitals, not the property name.
            get { return GetString("ID"); }
            set { SetValue(value, "ID"); }
        }


        [JsonProperty]
        public string DataNo
        {
            get { return GetString("Data_No"); }
            set { SetValue(value, "Data_No"); }
        }

        [JsonProperty]
        public string GroupCode
        {
            get { return GetString("Group_Code"); }
            set { SetValue(value, "Group_Code"); }
        }

        [JsonProperty]
        public string GroupName
        {
            get { return GetString("Group_Name"); }
            set { SetValue(value, "Group_Name"); }
        }


        [JsonProperty]
        public string MainSurgeryCode
        {
            get { return GetString("Main_Surgery_Code"); }
            set { SetValue(value, "Main_Surgery_Code"); }
        }

        [JsonProperty]
        public string MainSurgeryName
        {
            get { return GetString("Main_Surgery_Name"); }
            set { SetValue(value, "Main_Surgery_Name"); }
        }


        [JsonProperty]
        public string SubSurgeryCode
        {
            get { return GetString("Sub_Surgery_Code"); }
            set { SetValue(value, "Sub_Surgery_Code"); }
        }


        [JsonProperty]
        public string SubSurgeryName
        {
            get { return GetString("Sub_Surgery_Name"); }
            set { SetValue(value, "Sub_Surgery_Name"); }
        }


        [JsonProperty]
        public string GroupType
        {
            get { return GetString("Group_Type"); }
            set { SetValue(value, "Group_Type"); }
        }

        [JsonProperty]
        public decimal? PointValue
        {
            // This is an unboxing cast, so a null entry becomes null, but a stored boxed value of
            // another numeric type, such as a double, throws InvalidCastException.
            get { return (decimal?)GetValue("Point_Value"); }
            set { SetValue(value, "Point_Value"); }
        }

        [JsonProperty]
        public long? DisableSign
        {
            // The unboxing rule applies here too: a boxed int under "Disable_Sign" throws on read,
            // even though it would fit in a long.
            get { return (long?)GetValue("Disable_Sign"); }
            set { SetValue(value, "Disable_Sign"); }
        }

        [JsonProperty]
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }
        /// <summary>
        /// JSON reads and writes this value through JavaDateTimeConvert rather than Newtonsoft's
        /// default date handling.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? CreateTime
        {
            // This throws InvalidCastException unless the stored entry is null or a boxed
            // DateTime.
            get { return (DateTime?)GetValue("Create_Time"); }
            set { SetValue(value, "Create_Time"); }
        }

        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? UpdateTime
        {
            get { return (DateTime?)GetValue("Update_Time"); }
            set { SetValue(value, "Update_Time"); }
        }

        [JsonProperty]
        public string MainSurgeryType
        {
            // This key has no underscores, unlike the keys above, so it must be written exactly as
            // shown to reach the same entry.
            get { return GetString("MainSurgeryType"); }
            set { SetValue(value, "MainSurgeryType"); }
        }
    }
}
