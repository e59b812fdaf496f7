/*
 * Holds one outpatient settlement record as a DictionaryModel subclass whose properties keep no
 * backing fields of their own. Each getter reads through an inherited helper (GetString, GetLong,
 * GetDateTime or GetValue) and each setter hands the value to SetValue, so the record's state is
 * whatever those inherited helpers keep. Every property carries [JsonProperty], so Newtonsoft.Json
 * serializes and populates the record through these same accessors. Date properties also pass
 * through JavaDateTimeConvert on the way in and out of JSON. The string constants at the end give
 * a table name and field names as plain literals.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  门诊结算表
    /// </summary>
    public class MzSettlement: DictionaryModel
    {
        /// <summary>
        /// Neither accessor names a key, so the inherited helpers decide which stored entry belongs
        /// to this property, not this class. Every string property below repeats this
        /// GetString/SetValue pair unchanged.
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string PatientName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string PatientSex
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string PatientAge
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string AgeType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string PrescriptDept
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Read through the typed GetLong helper rather than a cast, unlike the nullable numeric
        /// properties further down. The property cannot report an absent value, so callers get
        /// whatever GetLong returns for an unset entry.
        /// </summary>
        [JsonProperty]
        public long PrescribeDoctor
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// JavaDateTimeConvert replaces Newtonsoft's default date handling for this property in
        /// both directions. The JSON form of PrescriptDate is whatever that converter writes and
        /// accepts.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime PrescriptDate
        {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public decimal? TotalMoney
        {
            // Casting object to decimal? is an unboxing conversion. A null entry yields null and a
            // boxed decimal yields its value, but any other boxed type throws
            // InvalidCastException, for example a boxed double 12.5 or a boxed long 12. Whatever
            // fills this entry must store an actual decimal.
            get { return (decimal?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The same unboxing rule applies with long: a stored boxed long 1 reads back as 1, while a
        /// boxed int 1 throws InvalidCastException here.
        /// </summary>
        [JsonProperty]
        public long? IsFaDrug
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public long? IsSettlement
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public long? PrescriptStatus
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Operator
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string UndoPrescriptNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Unlike the long? flags above, this one unboxes as int?, so a boxed long stored in this
        /// entry makes the getter throw.
        /// </summary>
        [JsonProperty]
        public int? RefundSign
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string YbCard 
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? MedicalTypeCode
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string UploadSign
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string PersonCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DiseaseCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DiseaseName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string YbRegisterCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Same accessor pattern with the attribute on the declaration line; the getter unboxes a
        /// long?.
        /// </summary>
        [JsonProperty] public long? PharmacyId
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public decimal? ShiShouMoney
        {
            get { return (decimal?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Unlike TotalMoney, ShiShouMoney and ExecMoney, this amount unboxes as long?. A stored
        /// boxed decimal such as 3.50m throws InvalidCastException here rather than being truncated
        /// to 3.
        /// </summary>
        [JsonProperty]
        public long? GuaZhangMoney
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public decimal? ExecMoney
        {
            get { return (decimal?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public decimal? YbReimburse
        {
            get { return (decimal?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public decimal? YbAccountPay
        {
            get { return (decimal?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public decimal? YbBasicOverall
        {
            get { return (decimal?)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Typed long? like GuaZhangMoney, while the neighbouring Yb amounts are decimal?, so the
        /// entry must hold a boxed long.
        /// </summary>
        [JsonProperty]
        public long? YbLargeOverall
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public decimal? YbOtherReimburse
        {
            get { return (decimal?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public long? YbGongWuYuanFitZhu
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string RegisterId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public decimal? DiscountReduction
        {
            get { return (decimal?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string InvoiceNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string CardId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Non-nullable and read through GetDateTime. FaDrugTime, Birthday and UploadDate below are
        /// instead DateTime? unboxed from GetValue and can come back null.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string FaDrugPersonId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? FaDrugTime
        {
            // A null entry reads as null and a boxed DateTime reads back as its value. Any other
            // stored type, such as a date kept as a string, throws InvalidCastException, so the
            // entry must hold a DateTime.
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public int? FuShu
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Unboxes as int?, so a stored boxed long or short throws; only a boxed int or null reads
        /// cleanly.
        /// </summary>
        [JsonProperty]
        public int? Kind
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string YbCenterNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string RegisterType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string YbInsuranceType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Address
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string PyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Remark
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string YbSettleCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Typed long? and unboxed accordingly; the CHECK_PAY literal below spells this property's
        /// name in camelCase.
        /// </summary>
        [JsonProperty]
        public long? CheckPay
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Same int? unboxing pattern with the attribute on the declaration line; a boxed long here
        /// throws InvalidCastException.
        /// </summary>
        [JsonProperty] public int? PayType
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty] public string CardNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty] public string Telephone
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty] public int? RjId
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public int? PrescriptSource
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public long? RegStatus
        {
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string OtherDiseaseCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string OtherDiseaseName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The nullable date goes through JavaDateTimeConvert for JSON and through an unboxing cast
        /// on read, so both a null and a DateTime entry are accepted.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Birthday
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string MzType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        [JsonProperty]
        public string ChronicDiseCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string ChronicDiseName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
            
        /// <summary>
        /// Same nullable-date pattern as Birthday: converter-based JSON handling plus a DateTime?
        /// unboxing cast in the getter.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UploadDate
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string UploadUserId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string UploadId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string PayOrderNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string AgentName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string AgentPhone
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string AgentIdNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string MzNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Expression-bodied form of the same GetString/SetValue pair. The property is typed
        /// string, so no numeric cast happens here, and callers doing arithmetic must parse the
        /// text themselves.
        /// </summary>
        [JsonProperty]
        public string CostAmountSelfFunded { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string FlowNo { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Bz, Fppc, JiesuanNo, Kh and Zjhm all use the string pair, so this class applies no cast
        /// or conversion to them.
        /// </summary>
        [JsonProperty]
        public string Bz { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Fppc { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string JiesuanNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Kh { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Zjhm { get => GetString(); set => SetValue(value); }

        /// <summary>Request node and field names of a settlement sent to the server.</summary>
        public const string TABLE_NAME = "mz_settlement";
        /// <summary>
        /// Only some of these literals spell a property of this class in camelCase: operator,
        /// isSettlement, guaZhangMoney, checkPay, patientSex and ybReimburse. The others, such as
        /// invoiceSeq, operatorName, payWay and payTypeName, have no property here.
        /// </summary>
        public const string INVOICE_SEQ = "invoiceSeq";
        public const string OPERATOR = "operator";
        public const string OPERATOR_NAME = "operatorName";
        /// <summary>
        /// Renaming IsSettlement, GuaZhangMoney, CheckPay, Operator, PatientSex or YbReimburse does
        /// not update the matching literal. Code that addresses the field by this string would then
        /// drift from the property.
        /// </summary>
        public const string IS_SETTLEMENT = "isSettlement";
        public const string GUAZHANG_MONEY = "guaZhangMoney";
        /// <summary>
        /// The payment-related names PAY_WAY and PAY_TYPENAME have no counterpart among the
        /// properties above; PayType is the only payment property and it has no constant here.
        /// </summary>
        public const string PAY_WAY = "payWay";
        public const string PAY_TYPENAME = "payTypeName";
        public const string CHECK_PAY = "checkPay";
        /// <summary>
        /// The constant is named SEX, but its literal is the full property name PatientSex in
        /// camelCase.
        /// </summary>
        public const string SEX = "patientSex";
        /// <summary>
        /// These four literals match no property in this class, so nothing here reads or writes
        /// them.
        /// </summary>
        public const string ZYZTASSURANCEMENZ = "zyztassurancemenz";
        public const string IS_FENJIE_ZF = "isFenjieZf";
        public const string YUNLIANG6XSHYONGYAO = "yunliang6xshyongyao";
        public const string YUNLIANG4XSHYONGYAO = "yunliang4xshyongyao";
        public const string ZYJJZFBLZFHSTSYL = "zyjjzfblzfhstsyl";
        public const string ZYJJZFBLZFHSTSZFTSYL = "zyjjzfblzfhstszftsyl";
        /// <summary>
        /// Matches the YbReimburse property, which is a decimal? unboxed on read.
        /// </summary>
        public const string YB_REIMBURSE = "ybReimburse";
    }
}
