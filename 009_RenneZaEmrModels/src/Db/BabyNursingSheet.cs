/*
 * Holds one record of a baby nursing sheet as a model whose properties keep no fields of their
 * own: each property reads and writes a value that the base class stores under an uppercase string
 * key. Getters use typed helpers (GetLong, GetInt, GetDateTime, GetString) or cast the object
 * returned by GetValue. Setters pass the value first and the key second to SetValue. Json.NET
 * serializes every property marked JsonProperty, and the date properties and IsHuiZong go through
 * the named converter types. All state lives in the base class's keyed storage, so a key is the
 * only link between a property and its stored value.
 */
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 护理记录单
    /// </summary>
    public class BabyNursingSheet : DictionaryModel
    {
        /// <summary>
        /// ID，主键
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // Reads ID through GetLong, the helper used for every non-nullable long here; how an
            // absent key becomes a long is decided in the base class, not in this property.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong("ID"); }
            // Every setter in this class passes the value first and the key second; a new property
            // must follow the same argument order.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "ID"); }
        }
        /// <summary>
        /// 住院号
        /// </summary>
        [JsonProperty]
        public long PatientId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong("PATIENTID"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "PATIENTID"); }
        }
        /// <summary>
        /// 住院次数
        /// </summary>
        [JsonProperty]
        public int No
        {
            // No is the only property read through GetInt, so its stored value is exposed as an
            // int rather than a long like the other numeric identifiers.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt("NO"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "NO"); }
        }
        /// <summary>
        /// 记录日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime NursingDate
        {
            // NursingDate is non-nullable and read through GetDateTime, unlike SignDate, which
            // casts GetValue and can return null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetDateTime("NURSINGDATE"); }
            // JavaDateTimeConvert only shapes the JSON form; SetValue receives the DateTime
            // exactly as assigned.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "NURSINGDATE"); }
        }
        /// <summary>
        /// 体温
        /// </summary>
        [JsonProperty]
        public float? Bt
        {
            // The explicit cast from GetValue's result to float? succeeds only when the stored
            // value is null or a boxed float. A boxed double such as 36.5d under BT throws
            // InvalidCastException rather than converting.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (float?)GetValue("BT"); }
            // A null assignment goes straight to SetValue, and what the store keeps for it is
            // decided by the base class.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "BT"); }
        }
        /// <summary>
        /// 脉率
        /// </summary>
        [JsonProperty]
        public long? Pulse
        {
            // Casting to long? needs a boxed long or null under PULSE. A boxed int 72 throws even
            // though int widens to long, while a boxed 72L returns 72.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (long?)GetValue("PULSE"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "PULSE"); }
        }
        /// <summary>
        /// 呼吸
        /// </summary>
        [JsonProperty]
        public long? Br
        {
            // BR follows the same exact-type rule as PULSE: only a boxed long or null reads back
            // without an exception.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (long?)GetValue("BR"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "BR"); }
        }
        /// <summary>
        /// 血压
        /// </summary>
        [JsonProperty]
        public string Bp
        {
            // Bp goes through GetString, not a numeric helper, so this class parses nothing in the
            // blood pressure text.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("BP"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "BP"); }
        }
        /// <summary>
        /// 入量名称 
        /// </summary>
        [JsonProperty]
        public string IntakeName
        {
            // The intake name and the intake amount sit under separate keys, INTAKENAME and
            // INTAKE, so setting one leaves the other unchanged.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("INTAKENAME"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "INTAKENAME"); }
        }
        /// <summary>
        /// 入量
        /// </summary>
        [JsonProperty]
        public float? Intake
        {
            // Like BT, INTAKE must hold a boxed float or null for this cast to succeed.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (float?)GetValue("INTAKE"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "INTAKE"); }
        }
        /// <summary>
        /// 出量名称 
        /// </summary>
        [JsonProperty]
        public string OutputName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("OUTPUTNAME"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "OUTPUTNAME"); }
        }
        /// <summary>
        /// 出量
        /// </summary>
        [JsonProperty]
        public float? Output
        {
            // OUTPUT has the same float-or-null requirement as INTAKE and is independent of
            // OUTPUTNAME.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (float?)GetValue("OUTPUT"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "OUTPUT"); }
        }
        /// <summary>
        /// 病情诊断 
        /// </summary>
        [JsonProperty]
        public string Tenddiag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("TENDDIAG"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "TENDDIAG"); }
        }
        /// <summary>
        /// 记录内容
        /// </summary>
        [JsonProperty]
        public string Content
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("CONTENT"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "CONTENT"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("REMARK"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "REMARK"); }
        }
        /// <summary>
        /// 操作日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime OpDate
        {
            // OpDate, like NursingDate, is non-nullable and read through GetDateTime while using
            // the same JSON converter.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetDateTime("OPDATE"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "OPDATE"); }
        }
        /// <summary>
        /// 操作人ID
        /// </summary>
        [JsonProperty]
        public long OpUserId
        {
            // OpUserId is a non-nullable long, while the matching SignUserId is long? read by
            // cast, so an unsigned record can leave the signer empty.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetLong("OPUSERID"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "OPUSERID"); }
        }
        /// <summary>
        /// 操作人姓名 
        /// </summary>
        [JsonProperty]
        public string OpUserName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("OPUSERNAME"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "OPUSERNAME"); }
        }
        /// <summary>
        /// 签名时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? SignDate
        {
            // SignDate casts GetValue to DateTime?, so the stored value must be a boxed DateTime
            // or null. The converter attribute also applies to this nullable property.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime?)GetValue("SIGNDATE"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "SIGNDATE"); }
        }
        /// <summary>
        /// 签名用户ID
        /// </summary>
        [JsonProperty]
        public long? SignUserId
        {
            // SIGNUSERID needs a boxed long or null; a boxed int under this key throws on read.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (long?)GetValue("SIGNUSERID"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "SIGNUSERID"); }
        }
        /// <summary>
        /// 签名用户姓名 
        /// </summary>
        [JsonProperty]
        public string SignUserName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("SIGNUSERNAME"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "SIGNUSERNAME"); }
        }
        /// <summary>
        /// 医疗机构代码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("HOSPCODE"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "HOSPCODE"); }
        }
        #region 
        /// <summary>
        /// 护理级别
        /// </summary>
        [JsonProperty]
        public string NursingLevel
        {
            // The properties in this region are all read through GetString except IsHuiZong.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("NURSINGLEVEL"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "NURSINGLEVEL"); }
        }
        /// <summary>
        /// 体重 
        /// </summary>
        [JsonProperty]
        public string Weight
        {
            // Weight is kept as a string through GetString, unlike the numeric Bt, Intake and
            // Output, so no numeric conversion happens on read or write.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("WEIGHT"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "WEIGHT"); }
        }
        /// <summary>
        /// 皮肤颜色 
        /// </summary>
        [JsonProperty]
        public string PiFuColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("PIFUCOLOR"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "PIFUCOLOR"); }
        }
        /// <summary>
        /// 皮肤状态 
        /// </summary>
        [JsonProperty]
        public string PiFuStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("PIFUSTATUS"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "PIFUSTATUS"); }
        }
        /// <summary>
        /// 脐部渗血 
        /// </summary>
        [JsonProperty]
        public string QiBuShenXue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("QIBUSHENXUE"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "QIBUSHENXUE"); }
        }
        /// <summary>
        /// 脐部红肿 
        /// </summary>
        [JsonProperty]
        public string QiBuHongZhong
        {
            // The key used here is QIBUHONGZHONGG, which is not spelled like the property name;
            // code that reaches this value by key, or renames it, must use this exact string.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("QIBUHONGZHONGG"); }
            // The setter uses the same QIBUHONGZHONGG key as the getter, so a value written
            // through the property reads back through it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "QIBUHONGZHONGG"); }
        }
        /// <summary>
        /// 母乳 
        /// </summary>
        [JsonProperty]
        public string MuRu
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("MURU"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "MURU"); }
        }
        /// <summary>
        /// 奶粉 
        /// </summary>
        [JsonProperty]
        public string NaiFen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("NAIFEN"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "NAIFEN"); }
        }
        /// <summary>
        /// 糖水 
        /// </summary>
        [JsonProperty]
        public string SugarWater
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("SUGARWATER"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "SUGARWATER"); }
        }
        /// <summary>
        /// 大便 
        /// </summary>
        [JsonProperty]
        public string Feces
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("FECES"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "FECES"); }
        }
        /// <summary>
        /// 小便 
        /// </summary>
        [JsonProperty]
        public string Urine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("URINE"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "URINE"); }
        }
        /// <summary>
        /// 温箱体温 
        /// </summary>
        [JsonProperty]
        public string WenXiangBtIn
        {
            // WenXiangBtIn and WenXiangBtOut are text values under separate keys, not floats like
            // Bt, so each keeps whatever string was assigned.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("WENXIANGBTIN"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "WENXIANGBTIN"); }
        }
        /// <summary>
        /// 暖箱体温 
        /// </summary>
        [JsonProperty]
        public string WenXiangBtOut
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("WENXIANGBTOUT"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "WENXIANGBTOUT"); }
        }
        /// <summary>
        /// 母婴交班 
        /// </summary>
        [JsonProperty]
        public string Mbjb
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("MBJB"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "MBJB"); }
        }
        /// <summary>
        /// 病区ID
        /// </summary>
        [JsonProperty]
        public string ModelKsId
        {
            // ModelKsId is a string even though Id and PatientId are longs, so comparisons against
            // it are string comparisons.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("MODELKSID"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "MODELKSID"); }
        }
        /// <summary>
        /// 是否回总
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool? IsHuiZong
        {
            // The cast needs a boxed bool or null under ISHUIZONG. JavaBoolConvert handles only
            // the JSON form, and putting it before JsonProperty has no effect on behaviour.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (bool?)GetValue("ISHUIZONG"); }
            // A null assignment is handed to SetValue unchanged, so the base class decides whether
            // ISHUIZONG then reads back as null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "ISHUIZONG"); }
        }
        #endregion
    }
}
