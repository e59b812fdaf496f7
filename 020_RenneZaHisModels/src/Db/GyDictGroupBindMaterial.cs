/*
 * Represents a group-to-material binding record as a DictionaryModel, with each property reading
 * and writing a keyed value in the base store and each one marked for Newtonsoft.Json. The
 * underscore-named properties at the end use the base accessors without a key argument.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace RenneZa.His.Models.Db
{
    public class GyDictGroupBindMaterial : RenneZa.Common.Model.DictionaryModel
    {
        [JsonProperty]
        public String HospitalCode
        {
            get { return base.GetString("HOSPITAL_CODE"); }
            set { this.SetValue(value, "HOSPITAL_CODE"); }
        }
        [JsonProperty]
        public Int64 GroupId
        {
            get { return base.GetLong("GROUP_ID"); }
            set { this.SetValue(value, "GROUP_ID"); }
        }
        [JsonProperty]
        public String MaterialId
        {
            get { return base.GetString("MATERIAL_ID"); }
            set { this.SetValue(value, "MATERIAL_ID"); }
        }
        [JsonProperty]
        public Int64 Count
        {
            get { return base.GetLong("COUNT"); }
            set { this.SetValue(value, "COUNT"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime? CreateDate
        {
            get { return base.GetValue("CREATE_DATE") as DateTime?; }
            set { this.SetValue(value, "CREATE_DATE"); }
        }
        public GyDictGroupBindMaterial() : base() { }

        [JsonProperty]
        public string Item_Id { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Item_Name { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Item_Spec { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Over_Rate and Rela_Num are held as strings, so no numeric parsing or range check happens
        /// here.
        /// </summary>
        [JsonProperty]
        public string Over_Rate { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Rela_Num { get => GetString(); set => SetValue(value); }
    }
}
