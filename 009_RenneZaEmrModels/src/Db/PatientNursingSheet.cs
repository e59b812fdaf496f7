/*
 * Holds one nursing-sheet record as string-keyed values stored in the DictionaryModel base class.
 * Each property is a thin accessor: it reads its value under a snake_case key through the base
 * getters and writes it back through SetValue, so the property and the dictionary entry share the
 * same storage. The class declares no fields of its own. A value set through a property is visible
 * to any code that reads the base dictionary by that key, and the reverse. Every property carries
 * JsonProperty for Newtonsoft.Json, and the date and boolean fields also name custom converters.
 */
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 病人护理表
    /// </summary>
    public class PatientNursingSheet : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id{
            // The key literal is the only link between this property and its stored value.
            // Renaming the property does not touch the data, but changing the key string makes
            // reads look up a different entry and miss existing values.
            get {return GetLong("id");}
            // SetValue takes the value first and the key second, while the getters take only the
            // key. The getter and setter must use the same key literal, or a written value would
            // not be read back.
            set {SetValue(value, "id");}
        }        
          
        /// <summary>
        /// 病人ID
        /// </summary>
        [JsonProperty]
        public long PatientId{
            // PatientId is a non-nullable long read through GetLong, so its type cannot hold "no
            // value" the way the long? properties below can.
            get {return GetLong("patient_id");}
            set {SetValue(value, "patient_id");}
        }        
          
        /// <summary>
        /// 护理日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime NursingDate{
            // NursingDate is a non-nullable DateTime read through GetDateTime. Its JSON form goes
            // through JavaDateTimeConvert rather than Newtonsoft's default date handling, so the
            // JSON text for this field follows that converter's format.
            get {return GetDateTime("nursing_date");}
            set {SetValue(value, "nursing_date");}
        }        
          
        /// <summary>
        /// 护理等级
        /// </summary>
        [JsonProperty]
        public string NursingLevel{
            get {return GetString("nursing_level");}
            set {SetValue(value, "nursing_level");}
        }        
          
        /// <summary>
        /// 体温值
        /// </summary>
        [JsonProperty]
        public float? Bt{
            // Nullable properties like Bt are read through GetValue and then cast to the nullable
            // type. A stored null therefore comes back as null instead of a typed default.
            get {return (float?)GetValue("bt");}
            set {SetValue(value, "bt");}
        }        
          
        /// <summary>
        /// 脉搏值
        /// </summary>
        [JsonProperty]
        public long? Pulse{
            // Pulse follows the same GetValue-and-cast pattern as Bt, but as long?, so only whole
            // numbers fit.
            get {return (long?)GetValue("pulse");}
            set {SetValue(value, "pulse");}
        }        
          
        /// <summary>
        /// 呼吸值
        /// </summary>
        [JsonProperty]
        public long? Br{
            get {return (long?)GetValue("br");}
            set {SetValue(value, "br");}
        }        
          
        /// <summary>
        /// 血压值
        /// </summary>
        [JsonProperty]
        public string Bp{
            // Bp is a plain string. Nothing here parses or checks its format; it is stored and
            // returned as given.
            get {return GetString("bp");}
            set {SetValue(value, "bp");}
        }        
          
        /// <summary>
        /// 血氧值
        /// </summary>
        [JsonProperty]
        public string Spo2{
            // Spo2 is also kept as a string rather than a number, so no numeric range is enforced
            // here.
            get {return GetString("spo2");}
            set {SetValue(value, "spo2");}
        }        
          
        /// <summary>
        /// 意识
        /// </summary>
        [JsonProperty]
        public string Awareness{
            get {return GetString("awareness");}
            set {SetValue(value, "awareness");}
        }        
          
        [JsonProperty]
        public long? Tkzjleft{
            // The key tkzjleft has no underscore, unlike tkfy_code_left below. Keys must match the
            // stored names exactly as written, so their spelling cannot be made uniform without
            // moving the data.
            get {return (long?)GetValue("tkzjleft");}
            set {SetValue(value, "tkzjleft");}
        }        
          
        [JsonProperty]
        public long? Tkzjright{
            // Tkzjright pairs with Tkzjleft as a separate long? entry. Setting one side never
            // changes the other.
            get {return (long?)GetValue("tkzjright");}
            set {SetValue(value, "tkzjright");}
        }        
          
        /// <summary>
        /// 瞳孔
        /// </summary>
        [JsonProperty]
        public string TkfyCodeLeft{
            // TkfyCodeLeft and TkfyCodeRight share the same summary and differ only in their key
            // suffixes _left and _right.
            get {return GetString("tkfy_code_left");}
            set {SetValue(value, "tkfy_code_left");}
        }        
          
        /// <summary>
        /// 瞳孔
        /// </summary>
        [JsonProperty]
        public string TkfyCodeRight{
            get {return GetString("tkfy_code_right");}
            set {SetValue(value, "tkfy_code_right");}
        }        
          
        /// <summary>
        /// 吸痰
        /// </summary>
        [JsonProperty]
        public string XiTan{
            get {return GetString("xi_tan");}
            set {SetValue(value, "xi_tan");}
        }        
          
        /// <summary>
        /// 雾化
        /// </summary>
        [JsonProperty]
        public string WuHua{
            get {return GetString("wu_hua");}
            set {SetValue(value, "wu_hua");}
        }        
          
        /// <summary>
        /// 饮食
        /// </summary>
        [JsonProperty]
        public string Diet{
            get {return GetString("diet");}
            set {SetValue(value, "diet");}
        }        
          
        /// <summary>
        /// 皮肤
        /// </summary>
        [JsonProperty]
        public string PiFu{
            get {return GetString("pi_fu");}
            set {SetValue(value, "pi_fu");}
        }        
          
        /// <summary>
        /// 入量
        /// </summary>
        [JsonProperty]
        public float? Intake{
            // Intake is float?, like Bt, so fractional amounts are kept and a missing amount can
            // be null.
            get {return (float?)GetValue("intake");}
            set {SetValue(value, "intake");}
        }        
          
        /// <summary>
        /// 导尿
        /// </summary>
        [JsonProperty]
        public string CatheterStatus{
            get {return GetString("catheter_status");}
            set {SetValue(value, "catheter_status");}
        }        
          
        /// <summary>
        /// 尿色
        /// </summary>
        [JsonProperty]
        public string CatheterColor{
            get {return GetString("catheter_color");}
            set {SetValue(value, "catheter_color");}
        }        
          
        /// <summary>
        /// GdTendNum is float? under gd_tend_num. It does not share storage with GdTendNum2, which
        /// has its own key.
        /// </summary>
        [JsonProperty]
        public float? GdTendNum{
            get {return (float?)GetValue("gd_tend_num");}
            set {SetValue(value, "gd_tend_num");}
        }        
          
        /// <summary>
        /// 一般护理
        /// </summary>
        [JsonProperty]
        public string NormalNursing{
            get {return GetString("normal_nursing");}
            set {SetValue(value, "normal_nursing");}
        }        
          
        [JsonProperty]
        public string ZyTendCode{
            // ZyTendCode is a string under zy_tend_code, separate from ZyTendCode2 further down.
            get {return GetString("zy_tend_code");}
            set {SetValue(value, "zy_tend_code");}
        }        
          
        [JsonProperty]
        public string GdTendCode2{
            // The properties ending in 2 each map to their own key with a 2 suffix. They are
            // independent entries, not copies or views of similarly named fields.
            get {return GetString("gd_tend_code2");}
            set {SetValue(value, "gd_tend_code2");}
        }        
          
        [JsonProperty]
        public string GdTendColorCode2{
            get {return GetString("gd_tend_color_code2");}
            set {SetValue(value, "gd_tend_color_code2");}
        }        
          
        [JsonProperty]
        public float? GdTendNum2{
            // GdTendNum2 uses the same float? read pattern as GdTendNum, so a null stored value
            // reads as null.
            get {return (float?)GetValue("gd_tend_num2");}
            set {SetValue(value, "gd_tend_num2");}
        }        
          
        [JsonProperty]
        public string BaseTendCode2{
            get {return GetString("base_tend_code2");}
            set {SetValue(value, "base_tend_code2");}
        }        
          
        [JsonProperty]
        public string ZyTendCode2{
            get {return GetString("zy_tend_code2");}
            set {SetValue(value, "zy_tend_code2");}
        }        
          
        /// <summary>
        /// 内容
        /// </summary>
        [JsonProperty]
        public string Content{
            get {return GetString("content");}
            set {SetValue(value, "content");}
        }        
          
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark{
            get {return GetString("remark");}
            set {SetValue(value, "remark");}
        }        
          
        /// <summary>
        /// 操作日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime OpDate{
            // OpDate, like NursingDate, is non-nullable and goes through JavaDateTimeConvert for
            // JSON.
            get {return GetDateTime("op_date");}
            set {SetValue(value, "op_date");}
        }        
          
        /// <summary>
        /// 操作人
        /// </summary>
        [JsonProperty]
        public long UserId{
            // UserId is a non-nullable long. SignUserId below is long?, so only the signer's id
            // can be null through its property type.
            get {return GetLong("user_id");}
            set {SetValue(value, "user_id");}
        }        
          
        /// <summary>
        /// 登记人
        /// </summary>
        [JsonProperty]
        public string UserName{
            get {return GetString("user_name");}
            set {SetValue(value, "user_name");}
        }        
          
        /// <summary>
        /// 审核时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? SignDate{
            // SignDate is the only nullable date. It is read through GetValue and a DateTime? cast
            // rather than GetDateTime, so a null stored value reads as null, yet it still uses
            // JavaDateTimeConvert for its JSON form.
            get {return (DateTime?)GetValue("sign_date");}
            set {SetValue(value, "sign_date");}
        }        
          
        /// <summary>
        /// 审核人ID
        /// </summary>
        [JsonProperty]
        public long? SignUserId{
            // SignUserId is long? read through GetValue, matching SignDate's nullable pattern.
            get {return (long?)GetValue("sign_user_id");}
            set {SetValue(value, "sign_user_id");}
        }        
          
        /// <summary>
        /// 审核人
        /// </summary>
        [JsonProperty]
        public string SignUserName{
            get {return GetString("sign_user_name");}
            set {SetValue(value, "sign_user_name");}
        }        
          
        /// <summary>
        /// 医院代码
        /// </summary>
        [JsonProperty]
        public string HospCode{
            // HospCode is a string under hosp_code, stored and returned without any change in this
            // class.
            get {return GetString("hosp_code");}
            set {SetValue(value, "hosp_code");}
        }        
          
        [JsonProperty]
        public string IntakeName{
            // IntakeName is a string kept separately from the numeric Intake. The two are not
            // linked in this class.
            get {return GetString("intake_name");}
            set {SetValue(value, "intake_name");}
        }        
          
        [JsonProperty]
        public string Ycpf{
            // Ycpf, Zcyzpf and Msxt are plain string entries whose keys are the lowercase property
            // names.
            get {return GetString("ycpf");}
            set {SetValue(value, "ycpf");}
        }        
          
        [JsonProperty]
        public string Zcyzpf{
            get {return GetString("zcyzpf");}
            set {SetValue(value, "zcyzpf");}
        }        
          
        [JsonProperty]
        public string Msxt{
            get {return GetString("msxt");}
            set {SetValue(value, "msxt");}
        }        
          
        /// <summary>
        /// 病情
        /// </summary>
        [JsonProperty]
        public string BingQing{
            get {return GetString("bing_qing");}
            set {SetValue(value, "bing_qing");}
        }        
          
        /// <summary>
        /// 吸氧
        /// </summary>
        [JsonProperty]
        public string XiYang{
            get {return GetString("xi_yang");}
            set {SetValue(value, "xi_yang");}
        }        
          
        /// <summary>
        /// 排出
        /// </summary>
        [JsonProperty]
        public string Output{
            get {return GetString("output");}
            set {SetValue(value, "output");}
        }        
          
        [JsonProperty]
        public string Outnumdb{
            // Outnumdb is a string under outnumdb, so no numeric conversion happens on read or
            // write.
            get {return GetString("outnumdb");}
            set {SetValue(value, "outnumdb");}
        }        
          
        [JsonProperty]
        public string Color{
            // Color is separate from OutputColor and CatheterColor. Each of the three has its own
            // key.
            get {return GetString("color");}
            set {SetValue(value, "color");}
        }        
          
        /// <summary>
        /// 汇总标志
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsHuiZong{
            // IsHuiZong is bool? read through GetValue, and its JSON form goes through
            // JavaBoolConvert instead of the default boolean handling.
            get {return (bool?)GetValue("is_hui_zong");}
            set {SetValue(value, "is_hui_zong");}
        }        
          
        [JsonProperty]
        public Int32? Type{
            // Type is an Int32? property. Because a member named Type exists in this class, a bare
            // Type inside the class refers to this property, so System.Type would need its full
            // name here.
            get {return (Int32?)GetValue("type");}
            set {SetValue(value, "type");}
        }        
          
        /// <summary>
        /// 排出名称
        /// </summary>
        [JsonProperty]
        public string OutputName{
            // OutputName is a string beside Output. Setting one leaves the other unchanged.
            get {return GetString("output_name");}
            set {SetValue(value, "output_name");}
        }        
          
        [JsonProperty]
        public string OutputColor{
            // OutputColor is a string entry under output_color.
            get {return GetString("output_color");}
            set {SetValue(value, "output_color");}
        }        
          
        [JsonProperty]
        public string Xdjh{
            // Xdjh and Mbjb are plain string entries whose keys are the lowercase property names.
            get {return GetString("xdjh");}
            set {SetValue(value, "xdjh");}
        }        
          
        [JsonProperty]
        public string Mbjb{
            get {return GetString("mbjb");}
            set {SetValue(value, "mbjb");}
        }        
          
        [JsonProperty]
        public string ModelKsId{
            // ModelKsId is a string even though its name ends in Id, unlike the long Id, PatientId
            // and UserId.
            get {return GetString("model_ks_id");}
            set {SetValue(value, "model_ks_id");}
        }        
          
        /// <summary>
        /// 体位
        /// </summary>
        [JsonProperty]
        public string TiWei{
            // TiWei is a string under ti_wei, stored as given.
            get {return GetString("ti_wei");}
            set {SetValue(value, "ti_wei");}
        }        
          
        /// <summary>
        /// hr
        /// </summary>
        [JsonProperty]
        public string Hr{
            // Hr is a string, while Pulse is long?. The two are separate keys, and neither is
            // derived from the other.
            get {return GetString("hr");}
            set {SetValue(value, "hr");}
        }        
          
        [JsonProperty]
        public string Bg{
            // Bg is the last string entry, under bg, read and written like the other string
            // properties.
            get {return GetString("bg");}
            set {SetValue(value, "bg");}
        }        
          
    }
}
