/*
 * Exposes one anesthesia record as typed properties layered over the key-value store inherited
 * from DictionaryModel. No property has a backing field. Each getter reads the entry under a fixed
 * uppercase key, through a typed accessor of the base class or a cast of GetValue. Each setter
 * writes back with SetValue under the same key, so the store is the only state and anything that
 * fills it by key shows up here. Json.NET serializes the properties by their C# names, and date
 * and flag properties go through custom converters. Setters store what they are given; nothing
 * here checks one field or relates it to another.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
   /// <summary>
   /// Inherits its storage and its GetLong, GetString, GetDateTime, GetBool, GetValue and SetValue
   /// accessors from DictionaryModel; this class adds only the mapping from property names to store
   /// keys. The key string, not the property name, decides which entry is read or written. Renaming
   /// a property leaves the store untouched, but editing a key string points both getter and setter
   /// at a different entry.
   /// </summary>
   public class ZyAnesthesiaRec: DictionaryModel
    {
		/// <summary>
		/// The identifier is kept under RECORD_ID, not a key derived from the name Id, so code that
		/// fills or queries the store by key has to use RECORD_ID. As a non-nullable long it cannot
		/// report a missing entry as null; what an absent key yields is decided by GetLong.
		/// </summary>
		[JsonProperty]
        public long Id    {
            get {return GetLong("RECORD_ID");}
            set{ SetValue(value,"RECORD_ID");}
        }
		/// <summary>
		/// HospitalCode and RegisterId are plain strings read through GetString; nothing here
		/// requires either to be set or non-empty before the record is used or serialized.
		/// </summary>
		[JsonProperty] public string HospitalCode    {
            get {return GetString("HOSPITAL_CODE");}
            set{ SetValue(value,"HOSPITAL_CODE");}
        }
		[JsonProperty] public string RegisterId    {
            get {return GetString("REGISTER_ID");}
            set{ SetValue(value,"REGISTER_ID");}
        }
		[JsonProperty]
        public long ApplyNo    {
            get {return GetLong("APPLY_NO");}
            set{ SetValue(value,"APPLY_NO");}
        }
		/// <summary>
		/// Every DateTime property here carries JavaDateTimeConvert, so Json.NET uses that
		/// converter instead of its default date handling for RecDate, the three begin/end pairs,
		/// CreateTime and the nullable UpdateTime. A new date property needs the same attribute to
		/// serialize the same way as these.
		/// </summary>
		[JsonConverter(typeof (JavaDateTimeConvert))]
[JsonProperty]
        public DateTime RecDate    {
            get {return GetDateTime("REC_DATE");}
            set{ SetValue(value,"REC_DATE");}
        }
		/// <summary>
		/// BeginDate/EndDate, AnesthesiaBegin/AnesthesiaEnd and SurgeryBegin/SurgeryEnd are
		/// independent entries, so an end earlier than its begin is accepted as given. Any duration
		/// is left to the caller, e.g. SurgeryEnd 10:45 minus SurgeryBegin 09:15 gives a TimeSpan
		/// of 1:30. Being non-nullable, an unset time comes back as whatever GetDateTime returns.
		/// </summary>
		[JsonConverter(typeof (JavaDateTimeConvert))]
[JsonProperty]
        public DateTime BeginDate    {
            get {return GetDateTime("BEGIN_DATE");}
            set{ SetValue(value,"BEGIN_DATE");}
        }
		[JsonConverter(typeof (JavaDateTimeConvert))]
[JsonProperty]
        public DateTime EndDate    {
            get {return GetDateTime("END_DATE");}
            set{ SetValue(value,"END_DATE");}
        }
		[JsonConverter(typeof (JavaDateTimeConvert))]
[JsonProperty]
        public DateTime AnesthesiaBegin    {
            get {return GetDateTime("ANESTHESIA_BEGIN");}
            set{ SetValue(value,"ANESTHESIA_BEGIN");}
        }
		[JsonConverter(typeof (JavaDateTimeConvert))]
[JsonProperty]
        public DateTime AnesthesiaEnd    {
            get {return GetDateTime("ANESTHESIA_END");}
            set{ SetValue(value,"ANESTHESIA_END");}
        }
		[JsonConverter(typeof (JavaDateTimeConvert))]
[JsonProperty]
        public DateTime SurgeryBegin    {
            get {return GetDateTime("SURGERY_BEGIN");}
            set{ SetValue(value,"SURGERY_BEGIN");}
        }
		[JsonConverter(typeof (JavaDateTimeConvert))]
[JsonProperty]
        public DateTime SurgeryEnd    {
            get {return GetDateTime("SURGERY_END");}
            set{ SetValue(value,"SURGERY_END");}
        }
		/// <summary>
		/// Nullable properties skip the typed accessors and cast the raw result of GetValue, so an
		/// entry holding null comes back as null rather than as a default. Weight and Height
		/// therefore depend on the store holding a value this cast accepts, such as a decimal 65.5,
		/// or null.
		/// </summary>
		[JsonProperty]
        public decimal? Weight    {
            get {return (decimal?)GetValue("WEIGHT");}
            set{ SetValue(value,"WEIGHT");}
        }
		[JsonProperty]
        public decimal? Height    {
            get {return (decimal?)GetValue("HEIGHT");}
            set{ SetValue(value,"HEIGHT");}
        }
		[JsonProperty] public string BloodGroup    {
            get {return GetString("BLOOD_GROUP");}
            set{ SetValue(value,"BLOOD_GROUP");}
        }
		/// <summary>
		/// Asa is free text rather than a number or enum, so no range or set of allowed values is
		/// enforced here; any comparison must work on the string as stored.
		/// </summary>
		[JsonProperty] public string Asa    {
            get {return GetString("ASA");}
            set{ SetValue(value,"ASA");}
        }
		[JsonProperty] public string PreDiagnosis    {
            get {return GetString("PRE_DIAGNOSIS");}
            set{ SetValue(value,"PRE_DIAGNOSIS");}
        }
		[JsonProperty] public string PreDiagnosisCode    {
            get {return GetString("PRE_DIAGNOSIS_CODE");}
            set{ SetValue(value,"PRE_DIAGNOSIS_CODE");}
        }
		[JsonProperty] public string PreSurgery    {
            get {return GetString("PRE_SURGERY");}
            set{ SetValue(value,"PRE_SURGERY");}
        }
		[JsonProperty] public string PreSurgeryCode    {
            get {return GetString("PRE_SURGERY_CODE");}
            set{ SetValue(value,"PRE_SURGERY_CODE");}
        }
		[JsonProperty] public string AnesthesiaType    {
            get {return GetString("ANESTHESIA_TYPE");}
            set{ SetValue(value,"ANESTHESIA_TYPE");}
        }
		/// <summary>
		/// AnesthesiaDoctorId is nullable, while SurgeryDoctorId, QiXieNurseId and XunHuiNurseId
		/// are plain long values read through GetLong, so only this id can report an absent person
		/// as null. The id and its name property AnesthesiaDoctor are separate entries. Setting one
		/// never updates the other, and callers must keep the pair in step.
		/// </summary>
		[JsonProperty]
        public long? AnesthesiaDoctorId    {
            get {return (long?)GetValue("ANESTHESIA_DOCTOR_ID");}
            set{ SetValue(value,"ANESTHESIA_DOCTOR_ID");}
        }
		[JsonProperty] public string AnesthesiaDoctor    {
            get {return GetString("ANESTHESIA_DOCTOR");}
            set{ SetValue(value,"ANESTHESIA_DOCTOR");}
        }
		[JsonProperty] public string AnesthesiaDrug    {
            get {return GetString("ANESTHESIA_DRUG");}
            set{ SetValue(value,"ANESTHESIA_DRUG");}
        }
        /// <summary>
        /// 麻醉药物
        /// </summary> 
		[JsonProperty] public string AnesthesiaMedication    {
            get {return GetString("ANESTHESIA_MEDICATION");}
            set{ SetValue(value,"ANESTHESIA_MEDICATION");}
        }
        /// <summary>
        /// 麻醉效果
        /// </summary> 
		[JsonProperty] public string AnesthesiaEffect    {
            get {return GetString("ANESTHESIA_EFFECT");}
            set{ SetValue(value,"ANESTHESIA_EFFECT");}
        }
        /// <summary>
        /// 体位
        /// </summary> 
		[JsonProperty] public string TiWei    {
            get {return GetString("TI_WEI");}
            set{ SetValue(value,"TI_WEI");}
        }
        /// <summary>
        /// 手术类型
        /// </summary> 
		[JsonProperty] public string SurgeryType    {
            get {return GetString("SURGERY_TYPE");}
            set{ SetValue(value,"SURGERY_TYPE");}
        }
        /// <summary>
        /// 手术医生ID
        /// </summary> 
		[JsonProperty]
        public long SurgeryDoctorId    {
            // Unlike AnesthesiaDoctorId, this id is non-nullable. An absent entry comes back as
            // whatever GetLong returns for a missing key, so a check for an unassigned surgeon
            // must compare against that value, not null.
            get {return GetLong("SURGERY_DOCTOR_ID");}
            set{ SetValue(value,"SURGERY_DOCTOR_ID");}
        }
        /// <summary>
        /// 手术医生
        /// </summary> 
		[JsonProperty] public string SurgeryDoctor    {
            get {return GetString("SURGERY_DOCTOR");}
            set{ SetValue(value,"SURGERY_DOCTOR");}
        }
        /// <summary>
        /// 手术名称
        /// </summary> 
		[JsonProperty] public string SurgeryName    {
            get {return GetString("SURGERY_NAME");}
            set{ SetValue(value,"SURGERY_NAME");}
        }
        /// <summary>
        /// 手术编码
        /// </summary> 
		[JsonProperty] public string SurgeryCode    {
            get {return GetString("SURGERY_CODE");}
            set{ SetValue(value,"SURGERY_CODE");}
        }
        /// <summary>
        /// 术后诊断
        /// </summary> 
		[JsonProperty] public string PostDiagnosis    {
            get {return GetString("POST_DIAGNOSIS");}
            set{ SetValue(value,"POST_DIAGNOSIS");}
        }
        /// <summary>
        /// 术后诊断编码
        /// </summary> 
		[JsonProperty] public string PostDiagnosisCode    {
            get {return GetString("POST_DIAGNOSIS_CODE");}
            set{ SetValue(value,"POST_DIAGNOSIS_CODE");}
        }
        /// <summary>
        /// 器械护士
        /// </summary> 
		[JsonProperty]
        public long QiXieNurseId    {
            // QiXieNurseId pairs with QiXieNurse, and XunHuiNurseId pairs with XunHuiNurse. Each
            // pair is two unrelated store entries, so changing an id leaves the stored name
            // unchanged.
            get {return GetLong("QI_XIE_NURSE_ID");}
            set{ SetValue(value,"QI_XIE_NURSE_ID");}
        }
        /// <summary>
        /// 器械护士姓名
        /// </summary> 
		[JsonProperty] public string QiXieNurse    {
            get {return GetString("QI_XIE_NURSE");}
            set{ SetValue(value,"QI_XIE_NURSE");}
        }
        /// <summary>
        /// 巡回护士
        /// </summary> 
		[JsonProperty]
        public long XunHuiNurseId    {
            get {return GetLong("XUN_HUI_NURSE_ID");}
            set{ SetValue(value,"XUN_HUI_NURSE_ID");}
        }
        /// <summary>
        /// 巡回护士姓名
        /// </summary> 
		[JsonProperty] public string XunHuiNurse    {
            get {return GetString("XUN_HUI_NURSE");}
            set{ SetValue(value,"XUN_HUI_NURSE");}
        }
        /// <summary>
        /// 全麻诱导方式
        /// </summary> 
		[JsonProperty] public string QsInductionType    {
            get {return GetString("QS_INDUCTION_TYPE");}
            set{ SetValue(value,"QS_INDUCTION_TYPE");}
        }
        /// <summary>
        /// 全麻药物
        /// </summary> 
		[JsonProperty] public string QsDrug    {
            get {return GetString("QS_DRUG");}
            set{ SetValue(value,"QS_DRUG");}
        }
        /// <summary>
        /// 硬麻诱导方式
        /// </summary> 
		[JsonProperty] public string YgInductionType    {
            get {return GetString("YG_INDUCTION_TYPE");}
            set{ SetValue(value,"YG_INDUCTION_TYPE");}
        }
        /// <summary>
        /// 硬麻平面
        /// </summary> 
		[JsonProperty] public string YgPlane    {
            get {return GetString("YG_PLANE");}
            set{ SetValue(value,"YG_PLANE");}
        }
        /// <summary>
        /// 硬麻药物
        /// </summary> 
		[JsonProperty] public string YgDrug    {
            get {return GetString("YG_DRUG");}
            set{ SetValue(value,"YG_DRUG");}
        }
        /// <summary>
        /// 穿刺点1
        /// </summary> 
		[JsonProperty] public string YgPuncture1    {
            // Only two puncture slots exist, YgPuncture1 and YgPuncture2, each its own string key.
            // Recording more points means packing them into these strings or adding keys.
            get {return GetString("YG_PUNCTURE1");}
            set{ SetValue(value,"YG_PUNCTURE1");}
        }
        /// <summary>
        /// 穿刺点2
        /// </summary> 
		[JsonProperty] public string YgPuncture2    {
            get {return GetString("YG_PUNCTURE2");}
            set{ SetValue(value,"YG_PUNCTURE2");}
        }
        /// <summary>
        /// 气管插管方式
        /// </summary> 
		[JsonProperty] public string EtType    {
            get {return GetString("ET_TYPE");}
            set{ SetValue(value,"ET_TYPE");}
        }
        /// <summary>
        /// 气管导管型号
        /// </summary> 
		[JsonProperty] public string EtModel    {
            get {return GetString("ET_MODEL");}
            set{ SetValue(value,"ET_MODEL");}
        }
        /// <summary>
        /// 气管插管深度
        /// </summary> 
		[JsonProperty] public string EtDepth    {
            // Depth and cuff pressure are held as strings, so units and number format are whatever
            // the setter supplied. Arithmetic or range checks need parsing first, and a value like
            // "22cm" would not parse as a plain number.
            get {return GetString("ET_DEPTH");}
            set{ SetValue(value,"ET_DEPTH");}
        }
        /// <summary>
        /// 气囊压
        /// </summary> 
		[JsonProperty] public string EtCuff    {
            get {return GetString("ET_CUFF");}
            set{ SetValue(value,"ET_CUFF");}
        }
        /// <summary>
        /// 气管插管侧别
        /// </summary> 
		[JsonProperty] public string EtSide    {
            get {return GetString("ET_SIDE");}
            set{ SetValue(value,"ET_SIDE");}
        }
        /// <summary>
        /// 气管插管途径
        /// </summary> 
		[JsonProperty] public string EtRoute    {
            get {return GetString("ET_ROUTE");}
            set{ SetValue(value,"ET_ROUTE");}
        }
		/// <summary>
		/// EtTrachea is the only Et field held as a number. It uses the same GetValue cast as
		/// Weight, so the stored value must suit long? or be null.
		/// </summary>
		[JsonProperty]
        public long? EtTrachea    {
            get {return (long?)GetValue("ET_TRACHEA");}
            set{ SetValue(value,"ET_TRACHEA");}
        }
		/// <summary>
		/// LmExists, like PcaExists and IsJianHu, is a string rather than a bool, so what counts as
		/// yes or no is whatever text the writer and reader agree on. Only IsDel goes through
		/// GetBool.
		/// </summary>
		[JsonProperty] public string LmExists    {
            get {return GetString("LM_EXISTS");}
            set{ SetValue(value,"LM_EXISTS");}
        }
		[JsonProperty] public string LmModel    {
            get {return GetString("LM_MODEL");}
            set{ SetValue(value,"LM_MODEL");}
        }
		[JsonProperty] public string LmMaintenance    {
            get {return GetString("LM_MAINTENANCE");}
            set{ SetValue(value,"LM_MAINTENANCE");}
        }
        /// <summary>
        /// 神经阻滞详细
        /// </summary> 
		[JsonProperty] public string NbDetail    {
            // Most Nb properties come in groups of a general entry plus left and right entries,
            // e.g. NbJcsj with NbJcLeft and NbJcRight, or NbGwcpsj with NbGwcpLeft and
            // NbGwcpRight. Each is a separate string key, so filling one side leaves the other
            // unset.
            get {return GetString("NB_DETAIL");}
            set{ SetValue(value,"NB_DETAIL");}
        }
		[JsonProperty] public string NbConc    {
            get {return GetString("NB_CONC");}
            set{ SetValue(value,"NB_CONC");}
        }
        /// <summary>
        /// 神经阻滞药物
        /// </summary> 
		[JsonProperty] public string NbDrug    {
            get {return GetString("NB_DRUG");}
            set{ SetValue(value,"NB_DRUG");}
        }
        /// <summary>
        /// 穿刺方式
        /// </summary> 
		[JsonProperty] public string NbJcsj    {
            get {return GetString("NB_JCSJ");}
            set{ SetValue(value,"NB_JCSJ");}
        }
        /// <summary>
        /// 穿刺部位-左
        /// </summary> 
		[JsonProperty] public string NbJcLeft    {
            get {return GetString("NB_JC_LEFT");}
            set{ SetValue(value,"NB_JC_LEFT");}
        }
        /// <summary>
        /// 穿刺部位-右
        /// </summary> 
		[JsonProperty] public string NbJcRight    {
            get {return GetString("NB_JC_RIGHT");}
            set{ SetValue(value,"NB_JC_RIGHT");}
        }
        /// <summary>
        /// 导管
        /// </summary> 
		[JsonProperty] public string NbBcsj    {
            get {return GetString("NB_BCSJ");}
            set{ SetValue(value,"NB_BCSJ");}
        }
        /// <summary>
        /// 导管-左
        /// </summary> 
		[JsonProperty] public string NbBcLeft    {
            get {return GetString("NB_BC_LEFT");}
            set{ SetValue(value,"NB_BC_LEFT");}
        }
        /// <summary>
        /// 导管-右
        /// </summary> 
		[JsonProperty] public string NbBcRight    {
            get {return GetString("NB_BC_RIGHT");}
            set{ SetValue(value,"NB_BC_RIGHT");}
        }
        /// <summary>
        /// 导管接抗污封
        /// </summary> 
		[JsonProperty] public string NbBcJjgf    {
            get {return GetString("NB_BC_JJGF");}
            set{ SetValue(value,"NB_BC_JJGF");}
        }
		[JsonProperty] public string NbBcYlf    {
            get {return GetString("NB_BC_YLF");}
            set{ SetValue(value,"NB_BC_YLF");}
        }
		[JsonProperty] public string NbBcSgsf    {
            get {return GetString("NB_BC_SGSF");}
            set{ SetValue(value,"NB_BC_SGSF");}
        }
        /// <summary>
        /// 药剂试探
        /// </summary> 
		[JsonProperty] public string NbYcsj    {
            get {return GetString("NB_YCSJ");}
            set{ SetValue(value,"NB_YCSJ");}
        }
        /// <summary>
        /// 药剂试探-左
        /// </summary> 
		[JsonProperty] public string NbYcLeft    {
            get {return GetString("NB_YC_LEFT");}
            set{ SetValue(value,"NB_YC_LEFT");}
        }
        /// <summary>
        /// 药剂试探-右
        /// </summary> 
		[JsonProperty] public string NbYcRight    {
            get {return GetString("NB_YC_RIGHT");}
            set{ SetValue(value,"NB_YC_RIGHT");}
        }
        /// <summary>
        /// 针刺感
        /// </summary> 
		[JsonProperty] public string NbZgsj    {
            get {return GetString("NB_ZGSJ");}
            set{ SetValue(value,"NB_ZGSJ");}
        }
        /// <summary>
        /// 针刺-左
        /// </summary> 
		[JsonProperty] public string NbZgLeft    {
            get {return GetString("NB_ZG_LEFT");}
            set{ SetValue(value,"NB_ZG_LEFT");}
        }
        /// <summary>
        /// 针刺-右
        /// </summary> 
		[JsonProperty] public string NbZgRight    {
            get {return GetString("NB_ZG_RIGHT");}
            set{ SetValue(value,"NB_ZG_RIGHT");}
        }
        /// <summary>
        /// 感数据
        /// </summary> 
		[JsonProperty] public string NbGsj    {
            get {return GetString("NB_GSJ");}
            set{ SetValue(value,"NB_GSJ");}
        }
        /// <summary>
        /// 感数据-左
        /// </summary> 
		[JsonProperty] public string NbGsLeft    {
            get {return GetString("NB_GS_LEFT");}
            set{ SetValue(value,"NB_GS_LEFT");}
        }
		[JsonProperty] public string NbGsRight    {
            get {return GetString("NB_GS_RIGHT");}
            set{ SetValue(value,"NB_GS_RIGHT");}
        }
        /// <summary>
        /// 感丧失测试时间
        /// </summary> 
		[JsonProperty] public string NbGwcpsj    {
            get {return GetString("NB_GWCPSJ");}
            set{ SetValue(value,"NB_GWCPSJ");}
        }
        /// <summary>
        /// 感丧失测试-左
        /// </summary> 
		[JsonProperty] public string NbGwcpLeft    {
            get {return GetString("NB_GWCP_LEFT");}
            set{ SetValue(value,"NB_GWCP_LEFT");}
        }
        /// <summary>
        /// 感丧失测试-右
        /// </summary> 
		[JsonProperty] public string NbGwcpRight    {
            get {return GetString("NB_GWCP_RIGHT");}
            set{ SetValue(value,"NB_GWCP_RIGHT");}
        }
        /// <summary>
        /// 肌松恢复
        /// </summary> 
		[JsonProperty] public string MuscleRecovery    {
            get {return GetString("MUSCLE_RECOVERY");}
            set{ SetValue(value,"MUSCLE_RECOVERY");}
        }
        /// <summary>
        /// 反射恢复
        /// </summary> 
		[JsonProperty] public string CoughReflex    {
            get {return GetString("COUGH_REFLEX");}
            set{ SetValue(value,"COUGH_REFLEX");}
        }
        /// <summary>
        /// 定向恢复
        /// </summary> 
		[JsonProperty] public string OrientationRecovery    {
            get {return GetString("ORIENTATION_RECOVERY");}
            set{ SetValue(value,"ORIENTATION_RECOVERY");}
        }
        /// <summary>
        /// PCA是否存在
        /// </summary> 
		[JsonProperty] public string PcaExists    {
            get {return GetString("PCA_EXISTS");}
            set{ SetValue(value,"PCA_EXISTS");}
        }
		[JsonProperty] public string MzPlane    {
            get {return GetString("MZ_PLANE");}
            set{ SetValue(value,"MZ_PLANE");}
        }
        /// <summary>
        /// 有创操作
        /// </summary> 
		[JsonProperty] public string InvasiveProc    {
            // InvasiveProc and InvasiveProcOther are separate strings; nothing ties the second to
            // a particular value of the first, so both are read and written on their own.
            get {return GetString("INVASIVE_PROC");}
            set{ SetValue(value,"INVASIVE_PROC");}
        }
        /// <summary>
        /// 有创操作其他
        /// </summary> 
		[JsonProperty] public string InvasiveProcOther    {
            get {return GetString("INVASIVE_PROC_OTHER");}
            set{ SetValue(value,"INVASIVE_PROC_OTHER");}
        }
        /// <summary>
        /// 术前交代
        /// </summary> 
		[JsonProperty] public string PreExRemark    {
            get {return GetString("PRE_EX_REMARK");}
            set{ SetValue(value,"PRE_EX_REMARK");}
        }
        /// <summary>
        /// 术后交代
        /// </summary> 
		[JsonProperty] public string ExRemark    {
            get {return GetString("EX_REMARK");}
            set{ SetValue(value,"EX_REMARK");}
        }
        /// <summary>
        /// 出科交代
        /// </summary> 
		[JsonProperty] public string OutRemark    {
            get {return GetString("OUT_REMARK");}
            set{ SetValue(value,"OUT_REMARK");}
        }
        /// <summary>
        /// 移送方式
        /// </summary> 
		[JsonProperty] public string YiShi    {
            get {return GetString("YI_SHI");}
            set{ SetValue(value,"YI_SHI");}
        }
        /// <summary>
        /// 至地点
        /// </summary> 
		[JsonProperty] public string GoTo    {
            get {return GetString("GO_TO");}
            set{ SetValue(value,"GO_TO");}
        }
        /// <summary>
        /// 是否监护室
        /// </summary> 
		[JsonProperty] public string IsJianHu    {
            // The key is IS_JIANHU, with no underscore between its last two parts. As with Id
            // mapping to RECORD_ID, store keys cannot be generated mechanically from property
            // names and have to be read from these getters.
            get {return GetString("IS_JIANHU");}
            set{ SetValue(value,"IS_JIANHU");}
        }
        /// <summary>
        /// 创建时间
        /// </summary> 
		[JsonConverter(typeof (JavaDateTimeConvert))]
[JsonProperty]
        public DateTime CreateTime    {
            // CreateTime is set only through this setter; nothing in this class fills it when a
            // record is created. Unlike UpdateTime, it is non-nullable and read through
            // GetDateTime.
            get {return GetDateTime("CREATE_TIME");}
            set{ SetValue(value,"CREATE_TIME");}
        }
        /// <summary>
        /// 创建医生
        /// </summary> 
		[JsonProperty]
        public long CreateDocotr    {
            // The key keeps the property's spelling, CREATE_DOCOTR, and UpdateDocotr and
            // DeleteDocotr follow the same pattern. Renaming the property alone is harmless, but
            // changing the key string makes the getter and setter address a different entry from
            // the one existing data sits under.
            get {return GetLong("CREATE_DOCOTR");}
            set{ SetValue(value,"CREATE_DOCOTR");}
        }
        /// <summary>
        /// 更新时间
        /// </summary> 
		[JsonConverter(typeof (JavaDateTimeConvert))]
[JsonProperty]
        public DateTime? UpdateTime    {
            // UpdateTime is nullable and cast from GetValue, so an entry holding null reports
            // null. The cast needs the stored object to be a DateTime or null, and JSON still goes
            // through JavaDateTimeConvert.
            get {return (DateTime?)GetValue("UPDATE_TIME");}
            set{ SetValue(value,"UPDATE_TIME");}
        }
        /// <summary>
        /// 更新医生
        /// </summary> 
		[JsonProperty]
        public long? UpdateDocotr    {
            get {return (long?)GetValue("UPDATE_DOCOTR");}
            set{ SetValue(value,"UPDATE_DOCOTR");}
        }
        /// <summary>
        /// 删除医生
        /// </summary> 
		[JsonProperty]
        public long? DeleteDocotr    {
            // DeleteDocotr is stored independently of IsDel, so a record can carry a deleting
            // doctor without the flag being set, or the flag without a doctor.
            get {return (long?)GetValue("DELETE_DOCOTR");}
            set{ SetValue(value,"DELETE_DOCOTR");}
        }
        /// <summary>
        /// 删除标记
        /// </summary> 
		[JsonConverter(typeof (JavaBoolConvert))]
[JsonProperty]
        public bool IsDel    {
            // IsDel is the only bool-typed member. It is read through GetBool and serialized with
            // JavaBoolConvert, and setting it writes the IS_DEL entry and nothing else.
            get {return GetBool("IS_DEL");}
            set{ SetValue(value,"IS_DEL");}
        }
    }
}
