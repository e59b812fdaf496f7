/*
 * Holds one insured person's record as a JSON-serializable model. Its properties have no backing
 * fields; they read and write a keyed value store inherited from DictionaryModel. Most properties
 * pass their own name as a literal key, while the block from AddPsnDc onward calls the keyless
 * overloads and leaves key choice to the base class. The two date properties go through
 * JavaDateTimeConvert during Newtonsoft serialization. Nullable values are read back by casting
 * the stored object, so what a setter stores decides whether the matching getter succeeds.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 个人信息对象
    /// </summary>
    public class YbTyGrxx01 : DictionaryModel
    {
        /// <summary>
        /// His登记号
        /// </summary>
        [JsonProperty]
        public String HisRegCode
        {
            // The literal "HisRegCode" is the store key, and the getter and setter must use the
            // identical string or a written value will not read back.
            get { return GetString("HisRegCode"); }
            set { SetValue(value, "HisRegCode"); }
        }


        /// <summary>
        /// 医院代码
        /// </summary>
        [JsonProperty]
        public String HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 医疗类别编码
        /// </summary>
        [JsonProperty]
        public Int32 MedicalTypeCode
        {
            // GetInt yields a plain Int32, so unlike AreaType this property cannot report an
            // absent value as null; callers see only what GetInt gives for a missing key.
            get { return GetInt("MedicalTypeCode"); }
            set { SetValue(value, "MedicalTypeCode"); }
        }


        /// <summary>
        /// 默认
        /// </summary>
        [JsonProperty]
        public Int32 HisBusType
        {
            get { return GetInt("HisBusType"); }
            set { SetValue(value, "HisBusType"); }
        }

        /// <summary>
        /// 人员编号
        /// </summary>
        [JsonProperty]
        public String PsnNo
        {
            get { return GetString("PsnNo"); }
            set { SetValue(value, "PsnNo"); }
        }


        /// <summary>
        /// 人员类型编码
        /// </summary>
        [JsonProperty]
        public String PsnCertType
        {
            get { return GetString("PsnCertType"); }
            set { SetValue(value, "PsnCertType"); }
        }

        /// <summary>
        /// 身份证号
        /// </summary>
        [JsonProperty]
        public String Certno
        {
            // Certno is stored under its own key, separate from Idcard further down; setting one
            // leaves the other unchanged, so code filling this record must set whichever one the
            // reader consumes.
            get { return GetString("Certno"); }
            set { SetValue(value, "Certno"); }
        }

        /// <summary>
        /// 人员姓名
        /// </summary>
        [JsonProperty]
        public String PsnName
        {
            // Kept apart from PatientName further down; nothing in this class copies a name from
            // one key to the other.
            get { return GetString("PsnName"); }
            set { SetValue(value, "PsnName"); }
        }


        /// <summary>
        /// 性别(1:男  2:女)
        /// </summary>
        [JsonProperty]
        public String Sex
        {
            get { return GetString("Sex"); }
            set { SetValue(value, "Sex"); }
        }

        /// <summary>
        /// 国籍编码
        /// </summary>
        [JsonProperty]
        public String Nationality
        {
            get { return GetString("Nationality"); }
            set { SetValue(value, "Nationality"); }
        }

        /// <summary>
        /// 出生日期(yyyy-MM-dd)
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Birthdate
        {
            // The getter unboxes the stored object straight to DateTime?, so the store must hold a
            // DateTime or null; a string such as "1990-01-01" stored under this key would make the
            // cast throw InvalidCastException. On JSON input, the JavaDateTimeConvert attribute
            // decides how the text becomes a date before the setter stores it.
            get { return (DateTime?)GetValue("Birthdate"); }
            set { SetValue(value, "Birthdate"); }
        }

        /// <summary>
        /// 年龄(大于0,若birtrhdate_begntime为空IDNO需提供)
        /// </summary>
        [JsonProperty]
        public String Age
        {
            // Age is held as text, so the positive-value rule in the summary is not enforced here,
            // and "0" or "" is stored as given.
            get { return GetString("Age"); }
            set { SetValue(value, "Age"); }
        }

        /// <summary>
        /// 人员账户余额
        /// </summary>
        [JsonProperty]
        public Decimal? Balance
        {
            // The same unboxing rule as Birthdate applies here: a boxed Decimal or null reads
            // back, while a boxed Double such as 12.5 stored under "Balance" throws on read
            // instead of converting.
            get { return (Decimal?)GetValue("Balance"); }
            set { SetValue(value, "Balance"); }
        }

        /// <summary>
        /// 险种类型(310.城镇职工基本医疗保险;390.新型农村合作医疗保险)
        /// </summary>
        [JsonProperty]
        public String Insuretype
        {
            get { return GetString("Insuretype"); }
            set { SetValue(value, "Insuretype"); }
        }

        /// <summary>
        /// 人员类别(1:在职;2:退休;4:帮困人员;9:其他)
        /// </summary>
        [JsonProperty]
        public String PsnType
        {
            get { return GetString("PsnType"); }
            set { SetValue(value, "PsnType"); }
        }

        /// <summary>
        /// 参保医院统筹区划
        /// </summary>
        [JsonProperty]
        public String InsuplcAdmdvs
        {
            get { return GetString("InsuplcAdmdvs"); }
            set { SetValue(value, "InsuplcAdmdvs"); }
        }

        /// <summary>
        /// 单位名称
        /// </summary>
        [JsonProperty]
        public String EmpName
        {
            get { return GetString("EmpName"); }
            set { SetValue(value, "EmpName"); }
        }

        /// <summary>
        /// AreaType has no summary; it is nullable, and the getter's cast returns null when the
        /// store yields null.
        /// </summary>
        [JsonProperty]
        public Int32? AreaType
        {
            get { return (Int32?)GetValue("AreaType"); }
            set { SetValue(value, "AreaType"); }
        }

        /// <summary>
        /// 预留
        /// </summary>
        [JsonProperty]
        public String Rc1
        {
            // Rc1 through Rc10 follow the same pattern, each under its own literal key, and those
            // literals must stay distinct or two properties would share one stored value.
            get { return GetString("Rc1"); }
            set { SetValue(value, "Rc1"); }
        }

        /// <summary>
        /// 预留
        /// </summary>
        [JsonProperty]
        public String Rc2
        {
            get { return GetString("Rc2"); }
            set { SetValue(value, "Rc2"); }
        }

        /// <summary>
        /// 预留
        /// </summary>
        [JsonProperty]
        public String Rc3
        {
            get { return GetString("Rc3"); }
            set { SetValue(value, "Rc3"); }
        }

        /// <summary>
        /// 预留
        /// </summary>
        [JsonProperty]
        public String Rc4
        {
            get { return GetString("Rc4"); }
            set { SetValue(value, "Rc4"); }
        }

        /// <summary>
        /// 预留
        /// </summary>
        [JsonProperty]
        public String Rc5
        {
            get { return GetString("Rc5"); }
            set { SetValue(value, "Rc5"); }
        }

        /// <summary>
        /// 预留
        /// </summary>
        [JsonProperty]
        public String Rc6
        {
            get { return GetString("Rc6"); }
            set { SetValue(value, "Rc6"); }
        }

        /// <summary>
        /// 预留
        /// </summary>
        [JsonProperty]
        public String Rc7
        {
            get { return GetString("Rc7"); }
            set { SetValue(value, "Rc7"); }
        }

        /// <summary>
        /// 预留
        /// </summary>
        [JsonProperty]
        public String Rc8
        {
            get { return GetString("Rc8"); }
            set { SetValue(value, "Rc8"); }
        }

        /// <summary>
        /// 预留
        /// </summary>
        [JsonProperty]
        public String Rc9
        {
            get { return GetString("Rc9"); }
            set { SetValue(value, "Rc9"); }
        }

        /// <summary>
        /// 预留
        /// </summary>
        [JsonProperty]
        public String Rc10
        {
            get { return GetString("Rc10"); }
            set { SetValue(value, "Rc10"); }
        }

        /// <summary>
        /// 创建时间(yyyy-MM-dd hh:mm:ss)
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateDate
        {
            // The same converter and cast rule as Birthdate applies here, so a value set from code
            // must be a DateTime, not a formatted string.
            get { return (DateTime?)GetValue("CreateDate"); }
            set { SetValue(value, "CreateDate"); }
        }

        /// <summary>
        /// From here on, properties call GetString() and SetValue(value) without a key argument, so
        /// the key is chosen inside the base overloads; check how those overloads pick the key
        /// before renaming any of these properties.
        /// </summary>
        [JsonProperty]
        public string AddPsnDc { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Code { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DrgBilId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Id { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Idcard { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MdtrtSetlIds { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PatientId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PatientName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string RegBilType { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string RegisterAlId { get => GetString(); set => SetValue(value); }
    }
}
