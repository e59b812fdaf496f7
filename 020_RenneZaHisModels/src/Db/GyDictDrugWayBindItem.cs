/*
 * Represents one bound-item dictionary record as a key-value model. Each property reads and writes
 * its value in the base DictionaryModel store under an upper-case column key instead of a backing
 * field. Every property is marked for Newtonsoft.Json serialization. The last three properties
 * call the base accessors without a key argument, so their key is not spelled out here.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace RenneZa.His.Models.Db
{
    public class GyDictDrugWayBindItem : RenneZa.Common.Model.DictionaryModel
    {
        [JsonProperty]
        public String HospitalCode
        {
            get { return base.GetString("HOSPITAL_CODE"); }
            set { this.SetValue(value, "HOSPITAL_CODE"); }
        }
        [JsonProperty]
        public String GyCode
        {
            get { return base.GetString("GY_CODE"); }
            set { this.SetValue(value, "GY_CODE"); }
        }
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
        public Decimal? Quantity
        {
            // The `as Decimal?` cast gives null both when nothing is stored and when the stored
            // object is a boxed value of another numeric type, such as a double or an int.
            get { return base.GetValue("QUANTITY") as Decimal?; }
            set { this.SetValue(value, "QUANTITY"); }
        }
        [JsonProperty]
        public Int64 Id
        {
            get { return base.GetLong("ID"); }
            set { this.SetValue(value, "ID"); }
        }
        [JsonProperty]
        public Int32 ItemType
        {
            get { return base.GetInt("ITEM_TYPE"); }
            set { this.SetValue(value, "ITEM_TYPE"); }
        }
        public GyDictDrugWayBindItem() : base() { }

        [JsonProperty]
        public string BindCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public long? InDeptId { get => GetValue<long?>(); set => SetValue(value); }

        [JsonProperty]
        public string ChargeWayCode { get => GetString(); set => SetValue(value); }
    }
}
