/*
 * Holds one nursing-sheet record as a key-value model: each property reads and writes an entry in
 * the dictionary kept by DictionaryModel, under a fixed lowercase-first key string, so a property
 * and its key must stay in step. Newtonsoft.Json serializes each property because of its
 * JsonProperty attribute, and the date and boolean properties go through the JavaDateTimeConvert
 * or JavaBoolConvert converters. Non-nullable fields use the typed helpers GetLong, GetString and
 * GetDateTime, while nullable numbers, flags and the signing date unbox the raw GetValue result
 * with a direct cast. No property adds checks or conversions beyond those casts.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// The class declares no fields, so all state lives in the inherited dictionary; two properties
    /// would share data only if they used the same key, and every key in this class is distinct.
    /// </summary>
    public class PuerperalNursingSheet : DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            // The getter and setter must name the same key; if only one were renamed, a value
            // written through Id would no longer be read back through it.
            get { return base.GetLong("id"); }
            set { base.SetValue(value, "id"); }
        }
        [JsonProperty]
        public long PatientId
        {
            get { return base.GetLong("patientId"); }
            set { base.SetValue(value, "patientId"); }
        }
        [JsonProperty]
        public string HospCode
        {
            get { return base.GetString("hospCode"); }
            set { base.SetValue(value, "hospCode"); }
        }
        /// <summary>
        /// 护理日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime NursingDate
        {
            // NursingDate is a non-nullable DateTime read through GetDateTime, and the same
            // JavaDateTimeConvert applies whether the record is written to JSON or read from it.
            get { return base.GetDateTime("nursingDate"); }
            set { base.SetValue(value, "nursingDate"); }
        }
        /// <summary>
        /// 护理级别
        /// </summary>
        [JsonProperty]
        public string NursingLevel
        {
            get { return base.GetString("nursingLevel"); }
            set { base.SetValue(value, "nursingLevel"); }
        }
        /// <summary>
        /// 神志
        /// </summary>
        [JsonProperty]
        public string Conscious
        {
            get { return base.GetString("conscious"); }
            set { base.SetValue(value, "conscious"); }
        }
        /// <summary>
        /// 体温
        /// </summary>
        [JsonProperty]
        public float? Bt
        {
            // The cast unboxes, so the object stored under "bt" must be a boxed float or null:
            // setting Bt = 36.5f stores a float and reads back 36.5, but a boxed double under the
            // same key makes this cast throw InvalidCastException instead of converting.
            get { return (float?)base.GetValue("bt"); }
            set { base.SetValue(value, "bt"); }
        }
        /// <summary>
        /// 脉搏
        /// </summary>
        [JsonProperty]
        public long? Pulse
        {
            // Same unboxing rule as Bt but for long: a boxed int stored under "pulse" would make
            // the cast throw, while a value written through this setter is always a long or null.
            get { return (long?)base.GetValue("pulse"); }
            set { base.SetValue(value, "pulse"); }
        }
        /// <summary>
        /// 呼吸
        /// </summary>
        [JsonProperty]
        public long? Br
        {
            // Br follows the long? unboxing rule of Pulse under its own key "br".
            get { return (long?)base.GetValue("br"); }
            set { base.SetValue(value, "br"); }
        }
        /// <summary>
        /// 血压
        /// </summary>
        [JsonProperty]
        public string Bp
        {
            // Blood pressure is kept as a string, so a paired reading is stored as text and
            // nothing here parses or checks it.
            get { return base.GetString("bp"); }
            set { base.SetValue(value, "bp"); }
        }
        [JsonProperty]
        public float? Sao2
        {
            // Sao2 is a float? under key "sao2" and needs a boxed float or null, like Bt.
            get { return (float?)base.GetValue("sao2"); }
            set { base.SetValue(value, "sao2"); }
        }
        /// <summary>
        /// 补液名称
        /// </summary>
        [JsonProperty]
        public string IntakeName
        {
            get { return base.GetString("intakeName"); }
            set { base.SetValue(value, "intakeName"); }
        }
        /// <summary>
        /// 补液
        /// </summary>
        [JsonProperty]
        public float? Intake
        {
            // The numeric amount sits under "intake" while its name is a separate string under
            // "intakeName", so the two are set and read independently.
            get { return (float?)base.GetValue("intake"); }
            set { base.SetValue(value, "intake"); }
        }
        /// <summary>
        /// 阴道出血量（阴道流血量）
        /// </summary>
        [JsonProperty]
        public float? VaginalBleeding
        {
            // VaginalBleeding is a number under "vaginalBleeding", separate from the string
            // Bleeding under "bleeding" despite the similar label; writing one does not change the
            // other.
            get { return (float?)base.GetValue("vaginalBleeding"); }
            set { base.SetValue(value, "vaginalBleeding"); }
        }
        /// <summary>
        /// 尿量
        /// </summary>
        [JsonProperty]
        public float? Urine
        {
            get { return (float?)base.GetValue("urine"); }
            set { base.SetValue(value, "urine"); }
        }
        /// <summary>
        /// 其他
        /// </summary>
        [JsonProperty]
        public float? OtherOutput
        {
            // OtherOutput is its own float? entry under "otherOutput" and is not summed with Urine
            // or Output here.
            get { return (float?)base.GetValue("otherOutput"); }
            set { base.SetValue(value, "otherOutput"); }
        }
        [JsonProperty]
        public long? FetalHeartSound
        {
            // FetalHeartSound follows the long? unboxing rule, so the stored object must be a
            // boxed long or null.
            get { return (long?)base.GetValue("fetalHeartSound"); }
            set { base.SetValue(value, "fetalHeartSound"); }
        }
        /// <summary>
		/// 是否胎膜破裂
		/// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsTaimoBreak
        {
            // A bool? lets the flag hold no value as well as true or false; the cast needs a boxed
            // bool or null, and JavaBoolConvert handles the JSON form.
            get { return (bool?)base.GetValue("isTaimoBreak"); }
            set { base.SetValue(value, "isTaimoBreak"); }
        }
        /// <summary>
        /// 宫口
        /// </summary>
        [JsonProperty]
        public float? GongKou
        {
            // GongKou is a float? under "gongKou" with the same boxed-float requirement as Bt.
            get { return (float?)base.GetValue("gongKou"); }
            set { base.SetValue(value, "gongKou"); }
        }
        /// <summary>
        /// 宫缩情况
        /// </summary>
        [JsonProperty]
        public string GongSuoStatus
        {
            get { return base.GetString("gongSuoStatus"); }
            set { base.SetValue(value, "gongSuoStatus"); }
        }
        /// <summary>
        /// 阴道出血量
        /// </summary>
        [JsonProperty]
        public string Bleeding
        {
            // Text entry under "bleeding", distinct from the numeric VaginalBleeding.
            get { return base.GetString("bleeding"); }
            set { base.SetValue(value, "bleeding"); }
        }
        /// <summary>
        /// 全身水肿
        /// </summary>
        [JsonProperty]
        public string Swelling
        {
            get { return base.GetString("swelling"); }
            set { base.SetValue(value, "swelling"); }
        }
        /// <summary>
        /// 杠门排气
        /// </summary>
        [JsonProperty]
        public string GangMenPaiQi
        {
            get { return base.GetString("gangMenPaiQi"); }
            set { base.SetValue(value, "gangMenPaiQi"); }
        }
        /// <summary>
        /// 医嘱之处
        /// </summary>
        [JsonProperty]
        public string MedicalAdvice
        {
            get { return base.GetString("medicalAdvice"); }
            set { base.SetValue(value, "medicalAdvice"); }
        }
        /// <summary>
        /// 记录
        /// </summary>
        [JsonProperty]
        public string Content
        {
            get { return base.GetString("content"); }
            set { base.SetValue(value, "content"); }
        }
        /// <summary>
		/// 录入时间
		/// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime OpDate
        {
            // OpDate is non-nullable and read through GetDateTime, unlike SignDate, which unboxes
            // a nullable value.
            get { return base.GetDateTime("opDate"); }
            set { base.SetValue(value, "opDate"); }
        }
        /// <summary>
		/// 录入人编码
		/// </summary>
		[JsonProperty]
        public long OpUserId
        {
            get { return base.GetLong("opUserId"); }
            set { base.SetValue(value, "opUserId"); }
        }
        /// <summary>
		/// 录入人姓名
		/// </summary>
		[JsonProperty]
        public string OpUserName
        {
            get { return base.GetString("opUserName"); }
            set { base.SetValue(value, "opUserName"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? SignDate
        {
            // Nullable, so the record can carry no signing date; the cast requires the stored
            // object to be a boxed DateTime or null.
            get { return (DateTime?)base.GetValue("signDate"); }
            set { base.SetValue(value, "signDate"); }
        }
        [JsonProperty]
        public long? SignUserId
        {
            // SignUserId is a long? under "signUserId", unlike the non-nullable OpUserId read
            // through GetLong.
            get { return (long?)base.GetValue("signUserId"); }
            set { base.SetValue(value, "signUserId"); }
        }
        [JsonProperty]
        public string SignUserName
        {
            get { return base.GetString("signUserName"); }
            set { base.SetValue(value, "signUserName"); }
        }
        [JsonProperty]
        public string TreatInfoColor
        {
            get { return base.GetString("treatInfoColor"); }
            set { base.SetValue(value, "treatInfoColor"); }
        }
        /// <summary>
        /// 是否是会诊病例 是:1 否:0
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsHuiZong
        {
            // Nullable flag under "isHuiZong"; the cast needs a boxed bool or null, and
            // JavaBoolConvert handles its JSON form.
            get { return (bool?)base.GetValue("isHuiZong"); }
            set { base.SetValue(value, "isHuiZong"); }
        }
        /// <summary>
        /// 输出
        /// </summary>
        [JsonProperty]
        public string OutputName
        {
            get { return base.GetString("outputName"); }
            set { base.SetValue(value, "outputName"); }
        }
        /// <summary>
        ///  输出量
        /// </summary>
        [JsonProperty]
        public float? Output
        {
            // Output holds the amount under "output" and OutputName the label under "outputName",
            // as separate entries.
            get { return (float?)base.GetValue("output"); }
            set { base.SetValue(value, "output"); }
        }
        /// <summary>
        /// 导尿管名称
        /// </summary>
        [JsonProperty]
        public string CatheterName
        {
            get { return base.GetString("catheterName"); }
            set { base.SetValue(value, "catheterName"); }
        }
        /// <summary>
        /// 导尿管状态
        /// </summary>
        [JsonProperty]
        public string CatheterStatus
        {
            // CatheterStatus is free text under "catheterStatus", paired by meaning only with
            // CatheterName; no code links the two.
            get { return base.GetString("catheterStatus"); }
            set { base.SetValue(value, "catheterStatus"); }
        }
        /// <summary>
        /// 羊水
        /// </summary>
        [JsonProperty]
        public string AmnioticFluid
        {
            get { return base.GetString("amnioticFluid"); }
            set { base.SetValue(value, "amnioticFluid"); }
        }
        /// <summary>
        /// 羊水量
        /// </summary>
        [JsonProperty]
        public float? AmnioticFluidMl
        {
            // The amount is a float? under "amnioticFluidMl", while the description is text under
            // "amnioticFluid"; they are independent entries.
            get { return (float?)base.GetValue("amnioticFluidMl"); }
            set { base.SetValue(value, "amnioticFluidMl"); }
        }
        /// <summary>
        /// 宫缩时长
        /// </summary>
        [JsonProperty]
        public string ContractionsLength
        {
            // Contraction length and interval are stored as strings, so any units or ranges are
            // not checked here.
            get { return base.GetString("contractionsLength"); }
            set { base.SetValue(value, "contractionsLength"); }
        }
        /// <summary>
        /// 宫缩间歇
        /// </summary>
        [JsonProperty]
        public string ContractionsIntervals
        {
            get { return base.GetString("contractionsIntervals"); }
            set { base.SetValue(value, "contractionsIntervals"); }
        }
        /// <summary>
        /// 宫底
        /// </summary>
        [JsonProperty]
        public string GongDi
        {
            get { return base.GetString("gongDi"); }
            set { base.SetValue(value, "gongDi"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return base.GetString("remark"); }
            set { base.SetValue(value, "remark"); }
        }  
        /// <summary>
        /// 妈妈宝贝生命质量评价表
        /// </summary>
        [JsonProperty]
        public string Mbjb
        {
            // Mbjb is read and written as a plain string under key "mbjb"; no structure is imposed
            // on it here.
            get { return base.GetString("mbjb"); }
            set { base.SetValue(value, "mbjb"); }
        }  
        /// <summary>
        /// 模板科室id
        /// </summary>
        [JsonProperty]
        public string ModelKsId
        {
            // ModelKsId is kept as a string under "modelKsId", unlike the numeric long ids
            // elsewhere in this class.
            get { return base.GetString("modelKsId"); }
            set { base.SetValue(value, "modelKsId"); }
        }
        /// <summary>
        /// 心率(会阴护理记录单中使用)
        /// </summary>
        [JsonProperty]
        public string Hr
        {
            // Hr is a string under key "hr", not a number like Pulse, so its text is stored as
            // given.
            get { return base.GetString("hr"); }
            set { base.SetValue(value, "hr"); }
        }
        /// <summary>
        /// 心跳(会阴护理记录单中使用)
        /// </summary>
        [JsonProperty]
        public string Xy
        {
            // Xy is a string under key "xy", read and written like the other text properties with
            // no parsing.
            get { return base.GetString("xy"); }
            set { base.SetValue(value, "xy"); }
        }
    }
}
