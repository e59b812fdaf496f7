/*
 * Exposes a prescription record as typed, nullable properties over the key-value storage inherited
 * from DictionaryModel, so the object keeps no fields of its own. Text properties read through
 * GetString. The other properties read through GetValue plus a cast. Every setter writes back with
 * SetValue under the same key. JsonProperty marks each property for Newtonsoft.Json. The three
 * dates and one flag use custom converters instead of the default handling.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// ZyPrescription
    /// </summary>
    public class ZyPrescription : DictionaryModel
    {
        /// <summary>
        /// PrescriptNo
        /// </summary>
        [JsonProperty]
        public String PrescriptNo
        {
            // The key is a string literal, not nameof. Renaming the property leaves the stored key
            // unchanged. Changing only the literal would make this property miss entries written
            // under the old key.
            get { return GetString("PrescriptNo"); }
            set { SetValue(value, "PrescriptNo"); }
        }
        /// <summary>
        /// RegisterId
        /// </summary>
        [JsonProperty]
        public String RegisterId
        {
            // SetValue takes the value first and the key second, while the getter takes the key
            // alone.
            get { return GetString("RegisterId"); }
            set { SetValue(value, "RegisterId"); }
        }
        /// <summary>
        /// PrescribeDoctorId
        /// </summary>
        [JsonProperty]
        public Int64? PrescribeDoctorId
        {
            // The nullable cast unboxes the stored entry. A null entry reads as null and a boxed
            // Int64 reads as its number. A boxed value of another numeric type, such as Int32,
            // makes the cast throw InvalidCastException.
            get { return (Int64?)GetValue("PrescribeDoctorId"); }
            set { SetValue(value, "PrescribeDoctorId"); }
        }
        /// <summary>
        /// PrescriptDate
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? PrescriptDate
        {
            // JSON for this date goes through JavaDateTimeConvert, so that converter sets its wire
            // format rather than Newtonsoft's default date handling.
            get { return (DateTime?)GetValue("PrescriptDate"); }
            set { SetValue(value, "PrescriptDate"); }
        }
        /// <summary>
        /// TotalMoney
        /// </summary>
        [JsonProperty]
        public Decimal? TotalMoney
        {
            // By the same unboxing rule, the stored entry must be null or a boxed Decimal. A boxed
            // Double would throw here.
            get { return (Decimal?)GetValue("TotalMoney"); }
            set { SetValue(value, "TotalMoney"); }
        }
        /// <summary>
        /// PrescriptDept
        /// </summary>
        [JsonProperty]
        public Int64? PrescriptDept
        {
            get { return (Int64?)GetValue("PrescriptDept"); ; }
            set { SetValue(value, "PrescriptDept"); }
        }

        /// <summary>
        /// PharmacyId
        /// </summary>
        [JsonProperty]
        public Int64? PharmacyId
        {
            get { return (Int64?)GetValue("PharmacyId"); ; }
            set { SetValue(value, "PharmacyId"); }
        }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public String HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }
        /// <summary>
        /// ReceiveDept
        /// </summary>
        [JsonProperty]
        public String ReceiveDept
        {
            get { return GetString("ReceiveDept"); }
            set { SetValue(value, "ReceiveDept"); }
        }
        /// <summary>
        /// RecordDate
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? RecordDate
        {
            get { return (DateTime?)GetValue("RecordDate"); }
            set { SetValue(value, "RecordDate"); }
        }
        /// <summary>
        /// FaDrugPerson
        /// </summary>
        [JsonProperty]
        public String FaDrugPerson
        {
            get { return GetString("FaDrugPerson"); }
            set { SetValue(value, "FaDrugPerson"); }
        }
        /// <summary>
        /// FaDrugTime
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? FaDrugTime
        {
            get { return (DateTime?)GetValue("FaDrugTime"); }
            set { SetValue(value, "FaDrugTime"); }
        }
        /// <summary>
        /// HzId
        /// </summary>
        [JsonProperty]
        public Int64? HzId
        {
            get { return (Int64?)GetValue("HzId"); }
            set { SetValue(value, "HzId"); }
        }
        /// <summary>
        /// FuShu
        /// </summary>
        [JsonProperty]
        public Int32? FuShu
        {
            // This cast is to Int32?, unlike the Int64? ids, so a stored boxed Int64 would fail
            // here.
            get { return (Int32?)GetValue("FuShu"); }
            set { SetValue(value, "FuShu"); }
        }
        /// <summary>
        /// Kind
        /// </summary>
        [JsonProperty]
        public Int32? Kind
        {
            get { return (Int32?)GetValue("Kind"); }
            set { SetValue(value, "Kind"); }
        }
        /// <summary>
        /// IsSettlement
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public Boolean? IsSettlement
        {
            // JSON for this flag goes through JavaBoolConvert, but the getter still needs a boxed
            // Boolean or null in storage.
            get { return (Boolean?)GetValue("IsSettlement"); }
            set { SetValue(value, "IsSettlement"); }
        }
        /// <summary>
        /// SettlementId
        /// </summary>
        [JsonProperty]
        public String SettlementId
        {
            // Like the other string properties, this reads through GetString and needs no cast.
            get { return GetString("SettlementId"); }
            set { SetValue(value, "SettlementId"); }
        }
    }
}
