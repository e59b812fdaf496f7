/*
 * Represents one frequency dictionary record on top of DictionaryModel, keeping every field in the
 * base store under its upper-case column key rather than in backing fields. Reads go through the
 * base typed getters (GetString, GetInt, GetBool) and writes go through SetValue, so a set
 * followed by a get round-trips through that shared store. Every property carries JsonProperty, so
 * Newtonsoft.Json includes each one.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace RenneZa.His.Models.Db
{
    public class GyDictFrequency : RenneZa.Common.Model.DictionaryModel
    {
        [JsonProperty]
        public String ItemCode
        {
            get { return base.GetString("ITEM_CODE"); }
            set { this.SetValue(value, "ITEM_CODE"); }
        }
        [JsonProperty]
        public String ItemName
        {
            get { return base.GetString("ITEM_NAME"); }
            set { this.SetValue(value, "ITEM_NAME"); }
        }
        [JsonProperty]
        public String JcCode
        {
            get { return base.GetString("JC_CODE"); }
            set { this.SetValue(value, "JC_CODE"); }
        }
        [JsonProperty]
        public String PyCode
        {
            get { return base.GetString("PY_CODE"); }
            set { this.SetValue(value, "PY_CODE"); }
        }
        [JsonProperty]
        public String WbCode
        {
            get { return base.GetString("WB_CODE"); }
            set { this.SetValue(value, "WB_CODE"); }
        }
        [JsonProperty]
        public Int32 MzZyFlag
        {
            get { return base.GetInt("MZ_ZY_FLAG"); }
            set { this.SetValue(value, "MZ_ZY_FLAG"); }
        }
        [JsonProperty]
        public String HospitalCode
        {
            get { return base.GetString("HOSPITAL_CODE"); }
            set { this.SetValue(value, "HOSPITAL_CODE"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
        public Boolean IsUse
        {
            get { return base.GetBool("IS_USE"); }
            set { this.SetValue(value, "IS_USE"); }
        }
        /// <summary>
        /// These counts are plain Int32, so a missing column cannot be told apart from whatever
        /// value GetInt returns for it.
        /// </summary>
        [JsonProperty]
        public Int32 PlTimes
        {
            get { return base.GetInt("PL_TIMES"); }
            set { this.SetValue(value, "PL_TIMES"); }
        }
        [JsonProperty]
        public Int32 PsSpace
        {
            get { return base.GetInt("PS_SPACE"); }
            set { this.SetValue(value, "PS_SPACE"); }
        }
        [JsonProperty]
        public String SpaceUnit
        {
            get { return base.GetString("SPACE_UNIT"); }
            set { this.SetValue(value, "SPACE_UNIT"); }
        }
        /// <summary>
        /// PerformDate is kept as a string, not a DateTime, so no date converter applies to it.
        /// </summary>
        [JsonProperty]
        public String PerformDate
        {
            get { return base.GetString("PERFORM_DATE"); }
            set { this.SetValue(value, "PERFORM_DATE"); }
        }
        public GyDictFrequency() : base() { }
    }
}
