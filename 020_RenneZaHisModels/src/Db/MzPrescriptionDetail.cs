/*
 * Holds one detail row as typed properties whose values all live in the key-value store inherited
 * from DictionaryModel, not in backing fields. Each getter reads the entry whose key matches the
 * property name. Text properties use GetString, and number properties use GetValue followed by a
 * nullable cast. Each setter writes back under that same key through SetValue. Newtonsoft.Json
 * reads and writes these properties through the accessors, so serialized output reflects whatever
 * the store currently holds.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Adds no fields or logic of its own. Any new column needs a property whose getter and setter
    /// use the identical key literal, or reads and writes will hit different entries.
    /// </summary>
    public class MzPrescriptionDetail : DictionaryModel
    {
        
        /// <summary>
        /// JsonProperty makes Newtonsoft include the member even under opt-in member serialization,
        /// and every property here carries it so the whole row round-trips.
        /// </summary>
        [JsonProperty]
        public string PrescriptionCode { get => GetString("PrescriptionCode"); set => SetValue(value, "PrescriptionCode"); }
        
        /// <summary>
        /// When GetValue hands back a boxed object, the (int?) cast is an unboxing conversion. A
        /// stored null gives null and a boxed int gives its value, but a boxed long or decimal
        /// throws InvalidCastException, so writers must store the exact type.
        /// </summary>
        [JsonProperty]
        public int? Sign { get => (int?)GetValue("Sign"); set => SetValue(value, "Sign"); }
        
        [JsonProperty]
        public string ItemCode { get => GetString("ItemCode"); set => SetValue(value, "ItemCode"); }
        
        [JsonProperty]
        public string ItemName { get => GetString("ItemName"); set => SetValue(value, "ItemName"); }
        
        [JsonProperty]
        public string Specs { get => GetString("Specs"); set => SetValue(value, "Specs"); }
        
        [JsonProperty]
        public string Unit { get => GetString("Unit"); set => SetValue(value, "Unit"); }
        
        /// <summary>
        /// The same unboxing rule holds for decimal?: a quantity stored as the int 2 or the double
        /// 2.0 fails on read, while 2m succeeds.
        /// </summary>
        [JsonProperty]
        public decimal? Quantity { get => (decimal?)GetValue("Quantity"); set => SetValue(value, "Quantity"); }
        
        [JsonProperty]
        public decimal? Price { get => (decimal?)GetValue("Price"); set => SetValue(value, "Price"); }
        
        [JsonProperty]
        public decimal? Money { get => (decimal?)GetValue("Money"); set => SetValue(value, "Money"); }
        
        [JsonProperty]
        public string CostCategoryType { get => GetString("CostCategoryType"); set => SetValue(value, "CostCategoryType"); }
        
        [JsonProperty]
        public string JiXing { get => GetString("JiXing"); set => SetValue(value, "JiXing"); }
        
        /// <summary>
        /// Department ids unbox as long?, so an int 5 stored under this key throws on read, while
        /// 5L works.
        /// </summary>
        [JsonProperty]
        public long? ReceiveDeptId { get => (long?)GetValue("ReceiveDeptId"); set => SetValue(value, "ReceiveDeptId"); }
        
        [JsonProperty]
        public decimal? ExecUnitPrice { get => (decimal?)GetValue("ExecUnitPrice"); set => SetValue(value, "ExecUnitPrice"); }
        
        [JsonProperty]
        public long? SendDeptId { get => (long?)GetValue("SendDeptId"); set => SetValue(value, "SendDeptId"); }
        
        [JsonProperty]
        public string SendDoctorId { get => GetString("SendDoctorId"); set => SetValue(value, "SendDoctorId"); }
        
        [JsonProperty]
        public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }
        
        [JsonProperty]
        public string FrequencyName { get => GetString("FrequencyName"); set => SetValue(value, "FrequencyName"); }
        
        [JsonProperty]
        public string DrugWayName { get => GetString("DrugWayName"); set => SetValue(value, "DrugWayName"); }
        
        [JsonProperty]
        public string Dosage { get => GetString("Dosage"); set => SetValue(value, "Dosage"); }
        
        [JsonProperty]
        public string DbName { get => GetString("DbName"); set => SetValue(value, "DbName"); }
        
        [JsonProperty]
        public long? DbId { get => (long?)GetValue("DbId"); set => SetValue(value, "DbId"); }
        
        [JsonProperty]
        public string ZuNo { get => GetString("ZuNo"); set => SetValue(value, "ZuNo"); }
        
        [JsonProperty]
        public string YzCode { get => GetString("YzCode"); set => SetValue(value, "YzCode"); }
        
        [JsonProperty]
        public string FuShu { get => GetString("FuShu"); set => SetValue(value, "FuShu"); }
        
        [JsonProperty]
        public string DrugStockId { get => GetString("DrugStockId"); set => SetValue(value, "DrugStockId"); }
        
        [JsonProperty]
        public string ItemSerialNumber { get => GetString("ItemSerialNumber"); set => SetValue(value, "ItemSerialNumber"); }
        
        [JsonProperty]
        public long? YzCostRecId { get => (long?)GetValue("YzCostRecId"); set => SetValue(value, "YzCostRecId"); }
        
        [JsonProperty]
        public decimal? SingleNum { get => (decimal?)GetValue("SingleNum"); set => SetValue(value, "SingleNum"); }
        
        [JsonProperty]
        public string SingleUnit { get => GetString("SingleUnit"); set => SetValue(value, "SingleUnit"); }
        
        [JsonProperty]
        public long? PharmacyId { get => (long?)GetValue("PharmacyId"); set => SetValue(value, "PharmacyId"); }
        
        [JsonProperty]
        public string FrequencyCode { get => GetString("FrequencyCode"); set => SetValue(value, "FrequencyCode"); }
        
        [JsonProperty]
        public string DrugWayCode { get => GetString("DrugWayCode"); set => SetValue(value, "DrugWayCode"); }
        
        [JsonProperty]
        public int? GroupNo { get => (int?)GetValue("GroupNo"); set => SetValue(value, "GroupNo"); }
        
        [JsonProperty]
        public int? GroupOrder { get => (int?)GetValue("GroupOrder"); set => SetValue(value, "GroupOrder"); }
        
        /// <summary>
        /// SetValue takes the value first and the key second in every setter here, and new
        /// properties must keep that argument order.
        /// </summary>
        [JsonProperty]
        public long? Id { get => (long?)GetValue("Id"); set => SetValue(value, "Id"); }
        
        [JsonProperty]
        public decimal? MinPackageNum { get => (decimal?)GetValue("MinPackageNum"); set => SetValue(value, "MinPackageNum"); }
        
        [JsonProperty]
        public string MinPackageUnit { get => GetString("MinPackageUnit"); set => SetValue(value, "MinPackageUnit"); }
        
        /// <summary>
        /// SelfFunded is held as int? rather than bool, so it unboxes only from a stored int, and a
        /// boxed true would throw on read.
        /// </summary>
        [JsonProperty]
        public int? SelfFunded { get => (int?)GetValue("SelfFunded"); set => SetValue(value, "SelfFunded"); }
    }
}
