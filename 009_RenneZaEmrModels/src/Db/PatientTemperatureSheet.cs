/*
 * Holds one entry of a patient's temperature sheet: vital signs, intake and output,
 * traditional-medicine observations, bottom-row chart values and who recorded the entry. The class
 * declares no fields. Each property reads from and writes to the inherited DictionaryModel store
 * under a fixed string key that starts with a lowercase letter, using GetValue or GetString to
 * read and SetValue to write. The [JsonProperty] attributes expose each property to Json.NET, and
 * the two date properties also go through JavaDateTimeConvert. A value set through a property is
 * visible to any other code that reads the same key from the store.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using RenneZa.His.Models.Db;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// Adds no behaviour to its base and only maps typed properties onto store keys. Each key
    /// string decides which entry is read and written. Renaming one would stop the property from
    /// matching data stored or serialized under the old key.
    /// </summary>
    public class PatientTemperatureSheet : DictionaryModel
    {

        /// <summary>
        /// [JsonProperty] makes Json.NET include the property even when the serializer is set to
        /// opt-in member serialization.
        /// </summary>
        [JsonProperty]
        public long? Id
        {
            // When GetValue yields null, the nullable cast gives null. When it yields a boxed
            // object, the cast is an unboxing conversion, so the stored value must be exactly a
            // boxed long. A boxed int would throw InvalidCastException rather than widen.
            get { return (long?)GetValue("id"); }
            // SetValue takes the value first and the key second, and every setter in the class
            // keeps that order.
            set { SetValue(value, "id"); }
        }

        /// <summary>
        /// 患者Id
        /// </summary>
        [JsonProperty]
        public long? PatientId
        {
            get { return (long?)GetValue("patientId"); }
            set { SetValue(value, "patientId"); }
        }

        /// <summary>
        /// 测量时间Id
        /// </summary>
        [JsonProperty]
        public long? TestTimeId
        {
            // Holds only a numeric identifier. TestDate holds the actual time, and this class does
            // not check the two against each other.
            get { return (long?)GetValue("testTimeId"); }
            set { SetValue(value, "testTimeId"); }
        }

        /// <summary>
        /// 测量时间
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? TestDate
        {
            // The stored value is a DateTime?. The converter attribute affects only how Json.NET
            // reads and writes the property, not what GetValue returns.
            get { return (DateTime?)GetValue("testDate"); }
            set { SetValue(value, "testDate"); }
        }

        /// <summary>
        /// 体温
        /// </summary>
        [JsonProperty]
        public float? Bt
        {
            // Bt is float?, so the same exact-type rule applies: a boxed double stored under "bt"
            // would not unbox to float?.
            get { return (float?)GetValue("bt"); }
            set { SetValue(value, "bt"); }
        }

        /// <summary>
        /// 降温后体温
        /// </summary>
        [JsonProperty]
        public float? JiangWenBt
        {
            // Kept independently of Bt and CoolingWay. Nothing here requires a value when
            // CoolingWay is "1" or clears it otherwise.
            get { return (float?)GetValue("jiangWenBt"); }
            set { SetValue(value, "jiangWenBt"); }
        }

        /// <summary>
        /// 脉搏
        /// </summary>
        [JsonProperty]
        public long? Pulse
        {
            get { return (long?)GetValue("pulse"); }
            set { SetValue(value, "pulse"); }
        }

        /// <summary>
        /// 呼吸
        /// </summary>
        [JsonProperty]
        public long? Br
        {
            get { return (long?)GetValue("br"); }
            set { SetValue(value, "br"); }
        }

        /// <summary>
        /// 心率
        /// </summary>
        [JsonProperty]
        public long? Hr
        {
            get { return (long?)GetValue("hr"); }
            set { SetValue(value, "hr"); }
        }

        /// <summary>
        /// 大小便
        /// </summary>
        [JsonProperty]
        public string Feces
        {
            // String properties read through GetString instead of a cast, so the unboxing rule
            // does not apply to them. What a missing or non-string entry returns depends on the
            // base class.
            get { return GetString("feces"); }
            set { SetValue(value, "feces"); }
        }

        /// <summary>
        /// 尿
        /// </summary>
        [JsonProperty]
        public string Urine
        {
            get { return GetString("urine"); }
            set { SetValue(value, "urine"); }
        }

        /// <summary>
        /// 神智
        /// </summary>
        [JsonProperty]
        public string SheZhi
        {
            get { return GetString("sheZhi"); }
            set { SetValue(value, "sheZhi"); }
        }

        /// <summary>
        /// 舌苔
        /// </summary>
        [JsonProperty]
        public string SheTai
        {
            get { return GetString("sheTai"); }
            set { SetValue(value, "sheTai"); }
        }

        /// <summary>
        /// 脉象
        /// </summary>
        [JsonProperty]
        public string MaiXiang
        {
            get { return GetString("maiXiang"); }
            set { SetValue(value, "maiXiang"); }
        }

        /// <summary>
        /// 汗
        /// </summary>
        [JsonProperty]
        public string Sweat
        {
            get { return GetString("sweat"); }
            set { SetValue(value, "sweat"); }
        }

        /// <summary>
        /// 饮
        /// </summary>
        [JsonProperty]
        public string Drink
        {
            get { return GetString("drink"); }
            set { SetValue(value, "drink"); }
        }

        /// <summary>
        /// 食
        /// </summary>
        [JsonProperty]
        public string Food
        {
            get { return GetString("food"); }
            set { SetValue(value, "food"); }
        }

        /// <summary>
        /// 血压
        /// </summary>
        [JsonProperty]
        public string Bp
        {
            // Blood pressure is one string, so any two-number form is kept exactly as entered and
            // is not parsed or range-checked.
            get { return GetString("bp"); }
            set { SetValue(value, "bp"); }
        }

        /// <summary>
        /// 入量
        /// </summary>
        [JsonProperty]
        public string Intake
        {
            get { return GetString("intake"); }
            set { SetValue(value, "intake"); }
        }

        /// <summary>
        /// 排量
        /// </summary>
        [JsonProperty]
        public string Output
        {
            get { return GetString("output"); }
            set { SetValue(value, "output"); }
        }

        /// <summary>
        /// 体重
        /// </summary>
        [JsonProperty]
        public string Weight
        {
            // Weight, like Height, Intake and Output, is text and not a number, so any arithmetic
            // on it needs parsing by the caller.
            get { return GetString("weight"); }
            set { SetValue(value, "weight"); }
        }

        /// <summary>
        /// 产后天数
        /// </summary>
        [JsonProperty]
        public int? Days
        {
            // Days casts to int? while Operdays casts to long?. The entry under each key must be
            // boxed as that exact type or be null.
            get { return (int?)GetValue("days"); }
            set { SetValue(value, "days"); }
        }

        /// <summary>
        /// 手术天数
        /// </summary>
        [JsonProperty]
        public long? Operdays
        {
            get { return (long?)GetValue("operdays"); }
            set { SetValue(value, "operdays"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString("remark"); }
            set { SetValue(value, "remark"); }
        }

        /// <summary>
        /// 检测日期
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OpDate
        {
            // The second date routed through JavaDateTimeConvert. It is stored apart from
            // TestDate, so the two can differ.
            get { return (DateTime?)GetValue("opDate"); }
            set { SetValue(value, "opDate"); }
        }

        /// <summary>
        /// 检测人编号
        /// </summary>
        [JsonProperty]
        public long? OpUserId
        {
            get { return (long?)GetValue("opUserId"); }
            set { SetValue(value, "opUserId"); }
        }

        /// <summary>
        /// 检测人姓名
        /// </summary>
        [JsonProperty]
        public string OpUserName
        {
            get { return GetString("opUserName"); }
            set { SetValue(value, "opUserName"); }
        }

        /// <summary>
        /// 院区
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get { return GetString("hospCode"); }
            set { SetValue(value, "hospCode"); }
        }

        /// <summary>
        /// 大事记内容
        /// </summary>
        [JsonProperty]
        public string EventContent
        {
            // Free text with no length or format limit applied here.
            get { return GetString("eventContent"); }
            set { SetValue(value, "eventContent"); }
        }

        /// <summary>
        /// 检验状态
        /// </summary>
        [JsonProperty]
        public string TestStatus
        {
            // Held as a string. Any status codes it carries are compared as text.
            get { return GetString("testStatus"); }
            set { SetValue(value, "testStatus"); }
        }

        /// <summary>
        /// 药物过敏(INFO_SKINTEST过敏药数据)
        /// </summary>
        [JsonProperty]
        public string AllergyMedicine
        {
            get { return GetString("allergyMedicine"); }
            set { SetValue(value, "allergyMedicine"); }
        }

        /// <summary>
        /// 输液药过敏试验(OBS_ALLERGY病人给药登记里面的过敏药物)
        /// </summary>
        [JsonProperty]
        public string SkinTest
        {
            get { return GetString("skinTest"); }
            set { SetValue(value, "skinTest"); }
        }

        /// <summary>
        /// 血糖(OBS_ALLERGY录血糖Bg值)
        /// </summary>
        [JsonProperty]
        public string Glu
        {
            get { return GetString("glu"); }
            set { SetValue(value, "glu"); }
        }

        /// <summary>
        /// 降温方式 ("1" 降温后测量)
        /// </summary>
        [JsonProperty]
        public string CoolingWay
        {
            // The value is compared as a string. "1" and 1 are different entries for a caller
            // testing this property.
            get { return GetString("coolingWay"); }
            set { SetValue(value, "coolingWay"); }
        }

        /// <summary>
        /// 麻醉/手术药物 (体温单底栏 mz)
        /// </summary>
        [JsonProperty]
        public string Anesthesia
        {
            get { return GetString("anesthesia"); }
            set { SetValue(value, "anesthesia"); }
        }

        /// <summary>
        /// 体温单底栏 ynsp
        /// </summary>
        [JsonProperty]
        public string Stomach
        {
            get { return GetString("stomach"); }
            set { SetValue(value, "stomach"); }
        }

        /// <summary>
        /// 日尿量 (体温单底栏 r_jl_1)
        /// </summary>
        [JsonProperty]
        public string R_cc
        {
            // The key "r_cc" keeps its underscore, unlike the camelCase keys elsewhere. Anything
            // reading the store directly must use it exactly.
            get { return GetString("r_cc"); }
            set { SetValue(value, "r_cc"); }
        }

        /// <summary>
        /// 体温单底栏 jhb
        /// </summary>
        [JsonProperty]
        public string UriSpecGravity
        {
            get { return GetString("uriSpecGravity"); }
            set { SetValue(value, "uriSpecGravity"); }
        }

        /// <summary>
        /// 体温单底栏 kr
        /// </summary>
        [JsonProperty]
        public string OptHemoglobin
        {
            get { return GetString("optHemoglobin"); }
            set { SetValue(value, "optHemoglobin"); }
        }

        /// <summary>
        /// 体温单底栏 dy
        /// </summary>
        [JsonProperty]
        public string Electric
        {
            get { return GetString("electric"); }
            set { SetValue(value, "electric"); }
        }

        /// <summary>
        /// 体温单底栏 pfb
        /// </summary>
        [JsonProperty]
        public string Skin
        {
            get { return GetString("skin"); }
            set { SetValue(value, "skin"); }
        }

        /// <summary>
        /// 血红蛋白 (体温单底栏 xh_1)
        /// </summary>
        [JsonProperty]
        public string Hemoglobin
        {
            get { return GetString("hemoglobin"); }
            set { SetValue(value, "hemoglobin"); }
        }

        /// <summary>
        /// 未测
        /// </summary>
        [JsonProperty]
        public bool? NoTest
        {
            // Casts to bool?, so the entry must be a boxed bool or null. Null (not recorded) and
            // false (tested) stay separate states for callers.
            get { return (bool?)GetValue("noTest"); }
            set { SetValue(value, "noTest"); }
        }

        /// <summary>
        /// 身高(单位米)
        /// </summary>
        [JsonProperty]
        public string Height
        {
            // The existing note gives metres as the unit, but the string is neither checked nor
            // converted, so a value entered in another unit is stored as is.
            get { return GetString("height"); }
            set { SetValue(value, "height"); }
        }

        /// <summary>
        /// 病人特殊用药
        /// </summary>
        [JsonProperty]
        public string ImportantDrugs
        {
            get { return GetString("importantDrugs"); }
            set { SetValue(value, "importantDrugs"); }
        }

        /// <summary>
        /// 数据来源1,生命体征系统，2,OBS_SIGN.INPUTFROM3为CAR（新生儿),4(INFO_VITALSIGNS_SYNC生命体征同步时所加),5默认为上班医生
        /// </summary>
        [JsonProperty]
        public string DataFrom
        {
            // The source code is held as text, so matching one of the listed sources means
            // comparing strings such as "2", not the number 2.
            get { return GetString("dataFrom"); }
            set { SetValue(value, "dataFrom"); }
        }

        /// <summary>
        /// P值
        /// </summary>
        [JsonProperty]
        public string P0
        {
            // P0 through P7 are eight parallel string slots stored under keys "p0" to "p7". Each
            // is read and written on its own, and nothing here validates or orders them.
            get { return GetString("p0"); }
            set { SetValue(value, "p0"); }
        }

        [JsonProperty]
        public string P1
        {
            get { return GetString("p1"); }
            set { SetValue(value, "p1"); }
        }

        [JsonProperty]
        public string P2
        {
            get { return GetString("p2"); }
            set { SetValue(value, "p2"); }
        }

        [JsonProperty]
        public string P3
        {
            get { return GetString("p3"); }
            set { SetValue(value, "p3"); }
        }

        [JsonProperty]
        public string P4
        {
            get { return GetString("p4"); }
            set { SetValue(value, "p4"); }
        }

        [JsonProperty]
        public string P5
        {
            get { return GetString("p5"); }
            set { SetValue(value, "p5"); }
        }

        [JsonProperty]
        public string P6
        {
            get { return GetString("p6"); }
            set { SetValue(value, "p6"); }
        }

        [JsonProperty]
        public string P7
        {
            get { return GetString("p7"); }
            // The last of the eight slots. Adding a ninth would need its own property and key,
            // since the slots are not indexed.
            set { SetValue(value, "p7"); }
        }

        #region constructors


		/// <summary>
		/// Sets nothing itself, so every property starts in whatever state the base store begins
		/// with. Json.NET can use this public parameterless constructor to create an instance
		/// before assigning properties.
		/// </summary>
		public PatientTemperatureSheet()
		{
		}

        #endregion

    }
}
