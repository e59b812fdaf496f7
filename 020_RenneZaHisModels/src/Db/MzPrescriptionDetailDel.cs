/*
 * Holds one prescription detail row as typed properties covering item, quantity and price,
 * departments, doctor, dosage, frequency, route, grouping, stock and package fields. No property
 * has its own backing field. Each getter reads through the inherited GetString or GetValue
 * helpers, and each setter passes the value to SetValue, so all state lives in the DictionaryModel
 * base. Every property carries JsonProperty, so Newtonsoft.Json serializes it by its property
 * name. There are no methods or checks, and related values such as Quantity, Price and Money are
 * stored independently rather than computed from one another.
 */
using System;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    public class MzPrescriptionDetailDel : DictionaryModel
    {


        [JsonProperty]
        public String PrescriptionCode { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public int? Sign { get { return (int?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public String ItemCode { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String ItemName { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String Specs { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String Unit { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public decimal? Quantity { get { return (decimal?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public decimal? Price { get { return (decimal?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public decimal? Money { get { return (decimal?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public String CostCategoryType { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String JiXing { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public long? ReceiveDeptId { get { return (long?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public decimal? ExecUnitPrice { get { return (decimal?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public long? SendDeptId { get { return (long?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public String SendDoctorId { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String HospitalCode { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String FrequencyName { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String DrugWayName { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String Dosage { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String DbName { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public long? DbId { get { return (long?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public String ZuNo { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String YzCode { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String FuShu { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String DrugStockId { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String ItemSerialNumber { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public decimal? SingleNum { get { return (decimal?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public String SingleUnit { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public long? YzCostRecId { get { return (long?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public long? PharmacyId { get { return (long?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public String FrequencyCode { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public String DrugWayCode { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public int? GroupNo { get { return (int?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public int? GroupOrder { get { return (int?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public long? Id { get { return (long?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public decimal? MinPackageNum { get { return (decimal?)base.GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public String MinPackageUnit { get { return base.GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public int? SelfFunded { get { return (int?)base.GetValue(); } set { SetValue(value); } }
    }
}
