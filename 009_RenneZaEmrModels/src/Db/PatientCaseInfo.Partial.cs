/*
 * Holds one patient's case record as a flat set of typed properties that Newtonsoft.Json reads and
 * writes. The class has no backing fields. Each getter asks the inherited DictionaryModel for its
 * value through GetString, GetLong, GetDateTime, GetBool or GetValue, and each setter passes the
 * new value to SetValue, so the object's whole state lives in the base class. The accessor calls
 * take no key argument, so the base class decides which stored entry belongs to which property.
 * Date and flag properties send their JSON through converters from RenneZa.Common.Converter; all
 * the others use Newtonsoft's default handling.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// Declares no constructor, field or method of its own; every member is a property over
    /// DictionaryModel storage, so any behaviour beyond get and set comes from the base class. To
    /// add a field, copy the same get/SetValue pattern and pick the getter that matches the
    /// property's type: GetString for text, a typed getter for non-nullable values, or a nullable
    /// cast of GetValue.
    /// </summary>
    public class PatientCaseInfo : DictionaryModel
    {
        /// <summary>
        /// PatientId is one of the few non-nullable members and reads through GetLong rather than a
        /// nullable cast, so GetLong, not this class, decides what it returns before a value has
        /// been stored. A [JsonProperty] with no name keeps the member name as the JSON key unless
        /// the serializer's naming strategy changes it.
        /// </summary>
        [JsonProperty]
        public long PatientId
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        #region 过敏
        /// <summary>
        /// 性质 | Ndamgintxextrea  
        /// 过敏原  | Allergymedicine  
        /// 是否有过敏 | Isallergy  
        /// </summary>
        [JsonProperty]
        public string DamgIntxExtRea
        {
            // DamgIntxExtRea, AllergyMedicine and the IsAllergy flag further down are separate
            // entries with no logic linking them. Setting an allergen does not set the flag, so a
            // caller that needs a consistent allergy record must write all three.
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string AllergyMedicine
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion

        #region 床位
        /// <summary>
        /// 床位  | Ruyuanbedid  | Rybedid
        /// </summary>
        [JsonProperty]
        public string RuYuanBedId
        {
            // Bed identifiers are stored as strings, so leading zeros or letters are kept exactly
            // as received and nothing here parses or validates them. RuYuanBedId and ChuYuanBedId
            // are independent, so changing one never touches the other.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 床位  | Chuyuanbedid  | Chbedid
        /// </summary>
        [JsonProperty]
        public string ChuYuanBedId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        #endregion

        /// <summary>
        /// Hbsag, HcyAb, HivAb and BloodGroup are free text with no allowed-value check in this
        /// class; whatever string arrives in the JSON is stored unchanged, including null or empty.
        /// </summary>
        [JsonProperty]
        public string Hbsag
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string HcyAb
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string HivAb
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string BloodGroup
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string MzDoctor
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        #region 初诊诊断
        /// <summary>
        /// 初诊诊断 | Mjzdiag  |  Mzjzzd
        /// </summary>
        [JsonProperty]
        public string MjzDiag
        {
            // The diagnosis text, its code and the Ch variants are independent string entries.
            // Nothing here keeps MjzDiag consistent with MjzDiagCode, so a caller that changes one
            // must update the matching entries itself.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 初诊诊断ICD码 | Mjzdiagcode  | Mzjzzd
        /// </summary>
        [JsonProperty]
        public string MjzDiagCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string MjzDiagCodeCh
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 初诊诊断ICD中文 | Mjzdiagcodech  
        /// </summary>
        [JsonProperty]
        public string MjzDiagCh
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 中医初诊疾病编号 | Mjzybdiagcode
        /// </summary>
        [JsonProperty]
        public string MjzYbDiagCode
        {
            // The MjzYb entries follow the same independent-string pattern as the Mjz ones; the
            // two groups share no storage, so filling one group leaves the other as it was.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 中医初诊疾病描述 | Mjzybdiag  | Mzjzzd
        /// </summary>
        [JsonProperty]
        public string MjzYbDiag
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 中医初诊ICD中文 | Mjzybdiagcodech  
        /// </summary>
        [JsonProperty]
        public string MjzYbDiagCh
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        #endregion

        #region 入院诊断
        /// <summary>
        /// 入院病情  | Ruyuandiag  | Ryjzzd
        /// </summary>
        [JsonProperty]
        public string RuYuanDiag
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入院病情状态 | Ruyuanstatus
        /// </summary>
        [JsonProperty]
        public string RuYuanStatus
        {
            // RuYuanStatus is held as a string, so any status coding is agreed between whoever
            // produces and consumes the JSON; this class enforces no set of values.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入院诊断ICD中文 | Ruyuandiagch  | Ryjzzd
        /// </summary>
        [JsonProperty]
        public string RuYuanDiagCh
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion

        /// <summary>
        /// 门（急）诊就诊日期 | Inqzdate
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? InqzDate
        {
            // GetValue returns an object that is cast to DateTime?. A null result gives null, but
            // a stored box of any other type would throw InvalidCastException, so the value must
            // arrive through this setter or as a DateTime from JavaDateTimeConvert.
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DeptName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string YbNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string OtherYbNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime BsDate
        {
            // BsDate, unlike InqzDate and QcDate, is a non-nullable DateTime read through
            // GetDateTime, so it cannot report "not set" as null. Whatever GetDateTime returns for
            // a missing entry is what callers see.
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Kkcd
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Bsspeak
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string HospCode
        {
            // HospCode, DeptName, YbNo and OtherYbNo are plain text entries; none of them is
            // checked against the others or against any lookup in this class.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 转出科室 | Chuyuandept | Zcks
        /// </summary>
        [JsonProperty]
        public string ChuYuanDept
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 病理编号 | BingLiDiag
        /// </summary>
        [JsonProperty]
        public string BingLiDiag
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? QjNum
        {
            // QjNum and SuccNum are unboxed from GetValue into int?. A null result comes back as
            // null. A non-null cast works only when the box holds an int, which is always so for
            // values written through the setter, because a non-null int? boxes as an int.
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? SuccNum
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IfSz
        {
            // IfSz is a plain bool read through GetBool, while most flags in this class are bool?.
            // Its JSON still passes through JavaBoolConvert, so the wire form is whatever that
            // converter reads and writes.
            get { return GetBool(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string LimitSz
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? Autopsy
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public int? IfSjbl
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DocQuality
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string HealthCardId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string BabyAge
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? BabyBirthWeight
        {
            // BabyBirthWeight and BabyWeight hold whole numbers with no unit stated in this class,
            // whereas BabyAge is text, so age and weights are not handled the same way.
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? BabyWeight
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string NativePlace
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Address
        {
            // Address, Tel, Postcode and NativePlace are stored as given; no format check or
            // normalisation happens on set.
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Tel
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Postcode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string BingLiDiagCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DamgIntxExtReaDiag
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string BingLiCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsAllergy
        {
            // A nullable flag allows three states: true, false, and null when GetValue returns
            // nothing. Callers testing for "no allergy" should compare against false, because null
            // is a different answer.
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 出院情况 | Chuyuantype  | Cyqk
        /// </summary>
        [JsonProperty]
        public string ChuYuanType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string ReceiveHospital
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? DaysRinpFlag31
        {
            // DaysRinpFlag31 and the text in DaysRinpPup31 are stored separately; setting the flag
            // to false does not clear the text, so a reader should check the flag before trusting
            // the text.
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string DaysRinpPup31
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string RyqhmTime
        {
            // RyqhmTime and RyhhmTime are text rather than TimeSpan or numbers, so no format is
            // enforced and any arithmetic on them needs parsing by the caller.
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string RyhhmTime
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 放化疗呼吸  | Fhmzzy  | Fhlbfy
        /// </summary>
        [JsonProperty]
        public string Fhmzzy
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 放化疗有无输液反应 | Fhinout
        /// </summary>
        [JsonProperty]
        public string Fhinout
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string FhBeforeAfter
        {
            // FhBeforeAfter sits with the other Fh text entries and, like them, is passed through
            // without any check.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 放化疗治疗款数 | Fhlcbl
        /// </summary>
        [JsonProperty]
        public string Fhlcbl
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 放化疗方式编码 | fhfsbl
        /// </summary>
        [JsonProperty]
        public string Fhfsbl
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string JxDoctor
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 放化疗RH | Rh
        /// </summary>
        [JsonProperty]
        public string Rh
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 剩余普载量  | Sxpzred
        /// </summary>
        [JsonProperty]
        public double? Sxpzred
        {
            // The Sxpz amounts are double?, so they accept fractions, and a null means GetValue
            // returned nothing. Nothing here relates them to each other; for example, 2.5 in
            // SxpzBlood and 1.5 in SxpzallBlood are never summed or compared.
            get { return (double?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 剩余手麻用量 | Sxpzsm_all
        /// </summary>
        [JsonProperty]
        public double? SxpzsmAll
        {
            get { return (double?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 输血普载量-红细胞 |  Sxpzblood  | Sxpzc_ssh_01
        /// </summary>
        [JsonProperty]
        public double? SxpzBlood
        {
            get { return (double?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 血浆 |  Sxpzallblood  | Sxpzc_ssh_02
        /// </summary>
        [JsonProperty]
        public double? SxpzallBlood
        {
            get { return (double?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 剩余其它 | Sxpzother  | Qt
        /// </summary>
        [JsonProperty]
        public double? Sxpzother
        {
            get { return (double?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 入院前6个月体重减轻10斤以上 | Ryqjwyzl
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? Ryqjwyzl
        {
            // Uses the same nullable flag pattern as IsAllergy: JavaBoolConvert handles the JSON,
            // and the (bool?) cast turns a missing value into null.
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 治疗方式公用 | Zhiliaotype
        /// </summary>
        [JsonProperty]
        public string ZhiLiaoType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 住院主诉症候 | Zzzyzj
        /// </summary>
        [JsonProperty]
        public string Zzzyzj
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否高传染 | Blight
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? Blight
        {
            // Blight follows the same three-state flag rule, so null must not be read as false.
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Consultation
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string TranDiagnosisNose
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 放化疗呼吸  | Fhmzzy  | FhlbfyZy
        /// </summary>
        [JsonProperty]
        public string FhmzzyZy
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 放化疗有无输液反应 | Fhinout
        /// </summary>
        [JsonProperty]
        public string FhinoutZy
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfAdvantage
        {
            // IfAdvantage, IfDifficulty, IfWz, IfJz and IfYnqk all use this nullable flag pattern,
            // while IfIcu below is plain text despite sharing the If prefix.
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfDifficulty
        {
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string IfIcu
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Salvemethod
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfWz
        {
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfJz
        {
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfYnqk
        {
            get { return (bool?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public double? Blscore
        {
            // Blscore is a nullable double with no range check, so any value, including a negative
            // one, is stored as given.
            get { return (double?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public long? QcDoctorId
        {
            // QcDoctorId is a numeric id unboxed as long?, while QcNurse and Coder are text, so
            // the three quality-control people are not referenced the same way.
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string QcNurse
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string Coder
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? QcDate
        {
            // QcDate follows the same DateTime? cast rule as InqzDate and also passes through
            // JavaDateTimeConvert.
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string CureType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string HiPaymtd
        {
            // HiPaymtd, IptMedType, NwbAdmType, BldCat and AcpOptinsCode are code strings passed
            // through untouched; this class does no lookup or validation on them.
            get { return GetString(); }
            set { SetValue(value); }
        } 
        
        [JsonProperty]
        public string IptMedType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string NwbAdmType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [JsonProperty]
        public string BldCat
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 申请输血费用总量（总量带单位）
        /// </summary>
        [JsonProperty]
        public long? BldAmt
        {
            // BldAmt only has meaning together with the unit text in BldUnt, yet the two are
            // stored independently. An amount of 400 is meaningless without a unit, so a caller
            // that changes one should check the other.
            get { return (long?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 输血数量单位
        /// </summary>
        [JsonProperty]
        public string BldUnt
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string AcpOptinsCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string VentUsedDura
        {
            // VentUsedDura is held as text, so any duration arithmetic needs parsing outside this
            // class and no format is checked.
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? HuliLv1
        {
            // HuliLv0 to HuliLv3 are four separate int? entries, and nothing here computes a
            // total. A sum such as 2 + 5 + 0 + 1 = 8 must be worked out by the caller, who must
            // also decide how to treat a null entry before adding.
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? HuliLv2
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? HuliLv3
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public int? HuliLv0
        {
            get { return (int?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医保费用明细单号
        /// </summary>
        [JsonProperty]
        public string YbCostDetailNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string InBingfangId
        {
            // InBingfangId and OutBingfangId are independent strings, so a transfer that changes
            // one leaves the other as it was.
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string OutBingfangId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 特药特材特普类型 | Sppsntype
        /// </summary>
        [JsonProperty]
        public string SpPsnType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 门急住院超声心电图病历首次病程记录主诉 | Chiefcomplaint  | Zs_inolcd
        /// </summary>
        [JsonProperty]
        public string ChiefComplaint
        {
            // ChiefComplaint and PhysicalExamination hold free text of any length as given, so
            // long narrative entries pass through without truncation here.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 门急住院超声心电图病历首次病程记录体检 | Physicalexamination  | Tg_inolcd
        /// </summary>
        [JsonProperty]
        public string PhysicalExamination
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        #region 中医治疗（出院字段使用）
        /// <summary>
        /// 中医诊断疾病代码 | Mjzybdiagcode
        /// </summary>
        [JsonProperty]
        public string MjzYbDiagCodeCh
        {
            // MjzYbDiagCodeCh sits in the discharge region but reuses the MjzYb prefix; it is a
            // separate entry, so writing it does not change MjzYbDiagCode.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 中医特色治疗方法代码 | Zyysbzcode
        /// </summary>
        [JsonProperty]
        public string ZyysbzCode
        {
            // ZyysbzCode and ZyysbzName are stored independently, so updating the code does not
            // update the name; callers must keep the two in step.
            get { return GetString(); }
            set { SetValue(value); }
        }

        [JsonProperty]
        public string ZyysbzName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        #endregion
    }

}
