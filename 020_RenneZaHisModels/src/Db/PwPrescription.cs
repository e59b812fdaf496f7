/*
 * Holds one prescription record as a DictionaryModel whose values live in the inherited keyed
 * store rather than in fields of this class. Every property reads through a typed base getter or
 * GetValue and writes through SetValue with a key, so the same data is reachable both by key
 * through the base class and as ordinary properties that Newtonsoft.Json serializes. The DateTime
 * properties with a JsonConverter attribute go through JavaDateTimeConvert instead of the default
 * date handling when converted to or from JSON. No property checks, derives or relates its value
 * to another, so each entry is set and read independently.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Adds no fields of its own: each property is a view over one entry in the inherited store, so
    /// a value placed in the base class under the same key is what the property returns.
    /// </summary>
    public class PwPrescription : DictionaryModel
    {
        /// <summary>
        /// JsonProperty with no arguments serializes the property under its own C# name, which here
        /// also matches the literal store key.
        /// </summary>
        [JsonProperty()]
        public string MdtrtCertType
        {
            // The getter and setter use the same literal key, as does every string-keyed pair in
            // this class; renaming the property without editing the literal changes the JSON name
            // but leaves the stored key as it was.
            get { return base.GetString("MdtrtCertType"); }
            set { this.SetValue(value, "MdtrtCertType"); }
        }
        [JsonProperty()]
        public string MdtrtCertNo
        {
            get { return base.GetString("MdtrtCertNo"); }
            set { this.SetValue(value, "MdtrtCertNo"); }
        }
        [JsonProperty()]
        public string CardSn
        {
            get { return base.GetString("CardSn"); }
            set { this.SetValue(value, "CardSn"); }
        }
        [JsonProperty()]
        public string EcToken
        {
            get { return base.GetString("EcToken"); }
            set { this.SetValue(value, "EcToken"); }
        }
        [JsonProperty()]
        public string AuthNo
        {
            get { return base.GetString("AuthNo"); }
            set { this.SetValue(value, "AuthNo"); }
        }
        [JsonProperty()]
        public string BizTypeCode
        {
            get { return base.GetString("BizTypeCode"); }
            set { this.SetValue(value, "BizTypeCode"); }
        }
        [JsonProperty()]
        public string InsuPlcNo
        {
            get { return base.GetString("InsuPlcNo"); }
            set { this.SetValue(value, "InsuPlcNo"); }
        }
        [JsonProperty()]
        public string MdtrtareaNo
        {
            get { return base.GetString("MdtrtareaNo"); }
            set { this.SetValue(value, "MdtrtareaNo"); }
        }
        [JsonProperty()]
        public string RxNo
        {
            get { return base.GetString("RxNo"); }
            set { this.SetValue(value, "RxNo"); }
        }
        [JsonProperty()]
        public string InitRxNo
        {
            get { return base.GetString("InitRxNo"); }
            set { this.SetValue(value, "InitRxNo"); }
        }
        [JsonProperty()]
        public string RxTypeCode
        {
            get { return base.GetString("RxTypeCode"); }
            set { this.SetValue(value, "RxTypeCode"); }
        }
        [JsonProperty()]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime PrscTime
        {
            // Non-nullable, so an absent entry cannot come back as null here; what GetDateTime
            // returns for a missing key is decided by the base class.
            get { return base.GetDateTime("PrscTime"); }
            set { this.SetValue(value, "PrscTime"); }
        }
        [JsonProperty()]
        public decimal RxDrugCnt
        {
            // Read through GetDecimal as a plain decimal, while RxDoscnt below uses a nullable
            // read, so only RxDoscnt can report that no value was set.
            get { return base.GetDecimal("RxDrugCnt"); }
            set { this.SetValue(value, "RxDrugCnt"); }
        }
        [JsonProperty()]
        public string RxUsedWayCodg
        {
            get { return base.GetString("RxUsedWayCodg"); }
            set { this.SetValue(value, "RxUsedWayCodg"); }
        }
        [JsonProperty()]
        public string RxUsedWayName
        {
            get { return base.GetString("RxUsedWayName"); }
            set { this.SetValue(value, "RxUsedWayName"); }
        }
        [JsonProperty()]
        public string RxFrquCodg
        {
            get { return base.GetString("RxFrquCodg"); }
            set { this.SetValue(value, "RxFrquCodg"); }
        }
        [JsonProperty()]
        public string RxFrquName
        {
            get { return base.GetString("RxFrquName"); }
            set { this.SetValue(value, "RxFrquName"); }
        }
        [JsonProperty()]
        public string RxDosunt
        {
            get { return base.GetString("RxDosunt"); }
            set { this.SetValue(value, "RxDosunt"); }
        }
        [JsonProperty()]
        public decimal? RxDoscnt
        {
            // The cast to decimal? is an unboxing cast: it succeeds only when the stored object is
            // null or a boxed decimal, and a boxed int or double in this entry throws
            // InvalidCastException instead of converting.
            get { return (decimal?)this.GetValue("RxDoscnt"); }
            set { this.SetValue(value, "RxDoscnt"); }
        }
        [JsonProperty()]
        public string RxDrordDscr
        {
            get { return base.GetString("RxDrordDscr"); }
            set { this.SetValue(value, "RxDrordDscr"); }
        }
        [JsonProperty()]
        public int ValiDays
        {
            // Read as a plain int through GetInt; contrast with MaxReptCnt, ReptdCnt and
            // MininrvDays, which use a nullable cast and can therefore be null.
            get { return base.GetInt("ValiDays"); }
            set { this.SetValue(value, "ValiDays"); }
        }
        [JsonProperty()]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime ValiEndTime
        {
            // Stored independently of ValiDays and PrscTime; nothing in this class computes it
            // from them, so changing ValiDays leaves this value as it was.
            get { return base.GetDateTime("ValiEndTime"); }
            set { this.SetValue(value, "ValiEndTime"); }
        }
        [JsonProperty()]
        public string ReptFlag
        {
            get { return base.GetString("ReptFlag"); }
            set { this.SetValue(value, "ReptFlag"); }
        }
        [JsonProperty()]
        public int? MaxReptCnt
        {
            // Same unboxing rule as RxDoscnt: the entry has to hold null or a boxed int, and a
            // boxed long or decimal throws rather than narrowing.
            get { return (int?)this.GetValue("MaxReptCnt"); }
            set { this.SetValue(value, "MaxReptCnt"); }
        }
        [JsonProperty()]
        public int? ReptdCnt
        {
            // This class never compares this count with MaxReptCnt, so setting it above that value
            // is not rejected here.
            get { return (int?)this.GetValue("ReptdCnt"); }
            set { this.SetValue(value, "ReptdCnt"); }
        }
        [JsonProperty()]
        public int? MininrvDays
        {
            get { return (int?)this.GetValue("MininrvDays"); }
            set { this.SetValue(value, "MininrvDays"); }
        }
        [JsonProperty()]
        public string RxCotnFlag
        {
            get { return base.GetString("RxCotnFlag"); }
            set { this.SetValue(value, "RxCotnFlag"); }
        }
        [JsonProperty()]
        public string LongRxFlag
        {
            get { return base.GetString("LongRxFlag"); }
            set { this.SetValue(value, "LongRxFlag"); }
        }
        /// <summary>
        /// 门诊挂号内容
        /// </summary>
        [JsonProperty()]
        public string RegisterId
        {
            get { return base.GetString("RegisterId"); }
            set { this.SetValue(value, "RegisterId"); }
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty()]
        public string HospitalCode
        {
            get { return base.GetString("HospitalCode"); }
            set { this.SetValue(value, "HospitalCode"); }
        }
        [JsonProperty()]
        public int Status
        {
            // A plain int with no named values defined in this class, read through GetInt like
            // ValiDays.
            get { return base.GetInt("Status"); }
            set { this.SetValue(value, "Status"); }
        }
        [JsonProperty()]
        public string RxTraceCode
        {
            get { return base.GetString("RxTraceCode"); }
            set { this.SetValue(value, "RxTraceCode"); }
        }
        [JsonProperty()]
        public string HiRxNo
        {
            get { return base.GetString("HiRxNo"); }
            set { this.SetValue(value, "HiRxNo"); }
        }
        [JsonProperty()]
        public string SignCertSn
        {
            get { return base.GetString("SignCertSn"); }
            set { this.SetValue(value, "SignCertSn"); }
        }
        [JsonProperty()]
        public string SignCertDn
        {
            get { return base.GetString("SignCertDn"); }
            set { this.SetValue(value, "SignCertDn"); }
        }
        [JsonProperty()]
        public string RxStasCodg
        {
            get { return base.GetString("RxStasCodg"); }
            set { this.SetValue(value, "RxStasCodg"); }
        }
        [JsonProperty()]
        public string RxStasName
        {
            get { return base.GetString("RxStasName"); }
            set { this.SetValue(value, "RxStasName"); }
        }
        [JsonProperty()]
        public string PharDeptName
        {
            get { return base.GetString("PharDeptName"); }
            set { this.SetValue(value, "PharDeptName"); }
        }
        [JsonProperty()]
        public string PharDeptCode
        {
            get { return base.GetString("PharDeptCode"); }
            set { this.SetValue(value, "PharDeptCode"); }
        }
        [JsonProperty()]
        public string PharProfttlCodg
        {
            get { return base.GetString("PharProfttlCodg"); }
            set { this.SetValue(value, "PharProfttlCodg"); }
        }
        [JsonProperty()]
        public string PharProfttlName
        {
            get { return base.GetString("PharProfttlName"); }
            set { this.SetValue(value, "PharProfttlName"); }
        }
        [JsonProperty()]
        public string PharCode
        {
            get { return base.GetString("PharCode"); }
            set { this.SetValue(value, "PharCode"); }
        }
        [JsonProperty()]
        public string PharCertType
        {
            get { return base.GetString("PharCertType"); }
            set { this.SetValue(value, "PharCertType"); }
        }
        [JsonProperty()]
        public string PharCertno
        {
            get { return base.GetString("PharCertno"); }
            set { this.SetValue(value, "PharCertno"); }
        }
        [JsonProperty()]
        public string PharName
        {
            get { return base.GetString("PharName"); }
            set { this.SetValue(value, "PharName"); }
        }
        [JsonProperty()]
        public string PharPracCertNo
        {
            get { return base.GetString("PharPracCertNo"); }
            set { this.SetValue(value, "PharPracCertNo"); }
        }
        [JsonProperty()]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? PharChkTime
        {
            // Unlike PrscTime and ValiEndTime this is read with GetValue and a cast, so an unset
            // check time comes back as null; the stored object must be null or a boxed DateTime
            // for the cast to succeed.
            get { return (DateTime?)this.GetValue("PharChkTime"); }
            set { this.SetValue(value, "PharChkTime"); }
        }
        [JsonProperty()]
        public string RxFile
        {
            get { return base.GetString("RxFile"); }
            set { this.SetValue(value, "RxFile"); }
        }
        [JsonProperty()]
        public string SignDigest
        {
            get { return base.GetString("SignDigest"); }
            set { this.SetValue(value, "SignDigest"); }
        }

        [JsonProperty]
        public string MdtrtId { get => GetString(); set => SetValue(value); }
    }
}
