/*
 * Models one record as a bag of named values. Each typed property has no backing field of its own
 * and instead reads and writes through keyed methods inherited from DictionaryModel, using the
 * property's own name as the key. The same nameof string also sets the JSON name through
 * JsonProperty, so the storage key and the serialized name always match the C# property name, not
 * the column-style names in some summaries. Getters pick a typed reader per property (GetString,
 * GetInt or GetValue<T>), and every setter goes through SetValue. Only BeginDate and EndDate carry
 * a custom JSON converter; all other properties use Newtonsoft's default handling.
 */
namespace RenneZa.His.Models.Db
{
    using Common.Converter;
    using Common.Model;
    using Newtonsoft.Json;
    using System;
    /// <summary>
    /// XH_YB_PROJECT_LIST
    /// </summary>
    public class YbTordaVioetail : DictionaryModel
    {
        /// <summary>
        /// 医疗类别
        /// </summary>
        [JsonProperty(nameof(YlType))]
        public string YlType
        {
            // The getter asks the base class for the entry under the key "YlType"; nothing is
            // cached in this class, so each read goes back through GetString.
            get
            {
                return GetString(nameof(YlType));
            }
            set
            {
                // SetValue takes the value first and the key second; the key here must stay equal
                // to the one in the getter, or a read would not find what was written.
                SetValue(value, nameof(YlType));
            }
        }
        /// <summary>
        /// 医院等级
        /// </summary>
        [JsonProperty(nameof(HospLevel))]
        public int HospLevel
        {
            get
            {
                // HospLevel is the only int property, so it alone reads through GetInt; how a
                // missing or non-numeric entry becomes an int is left to that method.
                return GetInt(nameof(HospLevel));
            }
            set
            {
                // Stores the int under "HospLevel" with no range check, so any int, including zero
                // or a negative, is accepted.
                SetValue(value, nameof(HospLevel));
            }
        }
        /// <summary>
        /// 项目编码
        /// </summary>
        [JsonProperty(nameof(ItemCode))]
        public string ItemCode
        {
            get
            {
                // Renaming this property changes three things at once through nameof: the getter
                // key, the setter key and the JSON name. For example, ItemCode is both the
                // dictionary key "ItemCode" and the JSON field "ItemCode", and data stored or
                // serialized under an old name would no longer map to it.
                return GetString(nameof(ItemCode));
            }
            set
            {
                SetValue(value, nameof(ItemCode));
            }
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty(nameof(ItemName))]
        public string ItemName
        {
            get
            {
                return GetString(nameof(ItemName));
            }
            set
            {
                // Setting ItemName does not touch PyCode or WbCode; the mnemonic codes are
                // separate entries that callers must keep in step themselves.
                SetValue(value, nameof(ItemName));
            }
        }
        /// <summary>
        /// 项目拼音助记码
        /// </summary>
        [JsonProperty(nameof(PyCode))]
        public string PyCode
        {
            get
            {
                return GetString(nameof(PyCode));
            }
            set
            {
                SetValue(value, nameof(PyCode));
            }
        }
        /// <summary>
        /// 项目五笔助记码
        /// </summary>
        [JsonProperty(nameof(WbCode))]
        public string WbCode
        {
            get
            {
                return GetString(nameof(WbCode));
            }
            set
            {
                SetValue(value, nameof(WbCode));
            }
        }
        /// <summary>
        /// 限价
        /// </summary>
        [JsonProperty(nameof(PriceLmt))]
        public decimal? PriceLmt
        {
            get
            {
                // The type argument is the non-nullable decimal while the property is decimal?, so
                // whether an absent entry reads back as null or as a default value depends on
                // GetValue<decimal>, not on this getter.
                return GetValue<decimal>(nameof(PriceLmt));
            }
            set
            {
                // The nullable value is passed straight to SetValue, so assigning null is allowed
                // here and no rounding or limit is applied.
                SetValue(value, nameof(PriceLmt));
            }
        }
        /// <summary>
        /// 自付比例
        /// </summary>
        [JsonProperty(nameof(SelfRate))]
        public decimal? SelfRate
        {
            get
            {
                return GetValue<decimal>(nameof(SelfRate));
            }
            set
            {
                // The rate is stored as given with no range check; nothing here forces it into,
                // for example, 0 to 1 or 0 to 100.
                SetValue(value, nameof(SelfRate));
            }
        }
        /// <summary>
        /// 收费类型
        /// </summary>
        [JsonProperty(nameof(ChargeType))]
        public string ChargeType
        {
            get
            {
                return GetString(nameof(ChargeType));
            }
            set
            {
                SetValue(value, nameof(ChargeType));
            }
        }
        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty(nameof(Unit))]
        public string Unit
        {
            get
            {
                return GetString(nameof(Unit));
            }
            set
            {
                SetValue(value, nameof(Unit));
            }
        }
        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty(nameof(Spec))]
        public string Spec
        {
            get
            {
                return GetString(nameof(Spec));
            }
            set
            {
                SetValue(value, nameof(Spec));
            }
        }
        /// <summary>
        /// 产地
        /// </summary>
        [JsonProperty(nameof(Producer))]
        public string Producer
        {
            get
            {
                return GetString(nameof(Producer));
            }
            set
            {
                SetValue(value, nameof(Producer));
            }
        }
        /// <summary>
        /// 药监类别
        /// </summary>
        [JsonProperty(nameof(YpClass))]
        public string YpClass
        {
            get
            {
                return GetString(nameof(YpClass));
            }
            set
            {
                SetValue(value, nameof(YpClass));
            }
        }
        /// <summary>
        /// 批准文号
        /// </summary>
        [JsonProperty(nameof(Pzwh))]
        public string Pzwh
        {
            get
            {
                return GetString(nameof(Pzwh));
            }
            set
            {
                SetValue(value, nameof(Pzwh));
            }
        }
        /// <summary>
        /// 统计类别
        /// </summary>
        [JsonProperty(nameof(TjClass))]
        public string TjClass
        {
            get
            {
                return GetString(nameof(TjClass));
            }
            set
            {
                SetValue(value, nameof(TjClass));
            }
        }
        /// <summary>
        /// 地方医保类型
        /// </summary>
        [JsonProperty(nameof(YbType))]
        public string YbType
        {
            get
            {
                // YbType and YbFareType are independent string entries; setting one neither checks
                // nor changes the other.
                return GetString(nameof(YbType));
            }
            set
            {
                SetValue(value, nameof(YbType));
            }
        }
        /// <summary>
        /// 地方医保收费类型
        /// </summary>
        [JsonProperty(nameof(YbFareType))]
        public string YbFareType
        {
            get
            {
                return GetString(nameof(YbFareType));
            }
            set
            {
                SetValue(value, nameof(YbFareType));
            }
        }
        /// <summary>
        /// 许可证号
        /// </summary>
        [JsonProperty(nameof(LicNo))]
        public string LicNo
        {
            get
            {
                return GetString(nameof(LicNo));
            }
            set
            {
                SetValue(value, nameof(LicNo));
            }
        }
        /// <summary>
        /// 剂型编码
        /// </summary>
        [JsonProperty(nameof(JxCode))]
        public string JxCode
        {
            get
            {
                return GetString(nameof(JxCode));
            }
            set
            {
                SetValue(value, nameof(JxCode));
            }
        }
        /// <summary>
        /// 匹配标识
        /// </summary>
        [JsonProperty(nameof(UploadId))]
        public string UploadId
        {
            get
            {
                return GetString(nameof(UploadId));
            }
            set
            {
                SetValue(value, nameof(UploadId));
            }
        }
        /// <summary>
        /// JX_NAME
        /// </summary>
        [JsonProperty(nameof(JxName))]
        public string JxName
        {
            get
            {
                // The summary says JX_NAME, but the key and JSON name actually used are "JxName";
                // summary text plays no part in the mapping.
                return GetString(nameof(JxName));
            }
            set
            {
                SetValue(value, nameof(JxName));
            }
        }
        /// <summary>
        /// 国家医保内部编码
        /// </summary>
        [JsonProperty(nameof(CountryYbCode))]
        public string CountryYbCode
        {
            get
            {
                // The national and provincial code and name pairs are four separate entries, and
                // nothing here keeps a code and its name consistent.
                return GetString(nameof(CountryYbCode));
            }
            set
            {
                SetValue(value, nameof(CountryYbCode));
            }
        }
        /// <summary>
        /// 标记
        /// </summary>
        [JsonProperty(nameof(Mark))]
        public string Mark
        {
            get
            {
                return GetString(nameof(Mark));
            }
            set
            {
                SetValue(value, nameof(Mark));
            }
        }
        /// <summary>
        /// 国家医保名称
        /// </summary>
        [JsonProperty(nameof(CountryYbName))]
        public string CountryYbName
        {
            get
            {
                return GetString(nameof(CountryYbName));
            }
            set
            {
                SetValue(value, nameof(CountryYbName));
            }
        }
        /// <summary>
        /// 省级医保内部编码
        /// </summary>
        [JsonProperty(nameof(ProvinceYbCode))]
        public string ProvinceYbCode
        {
            get
            {
                return GetString(nameof(ProvinceYbCode));
            }
            set
            {
                SetValue(value, nameof(ProvinceYbCode));
            }
        }
        /// <summary>
        /// 省级医保名称
        /// </summary>
        [JsonProperty(nameof(ProvinceYbName))]
        public string ProvinceYbName
        {
            get
            {
                return GetString(nameof(ProvinceYbName));
            }
            set
            {
                SetValue(value, nameof(ProvinceYbName));
            }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        [JsonProperty(nameof(BeginDate))]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? BeginDate
        {
            // The JavaDateTimeConvert attribute affects only JSON reading and writing of this
            // property; the getter and setter still go through GetValue<DateTime> and SetValue and
            // are not changed by it.
            get
            {
                return GetValue<DateTime>(nameof(BeginDate));
            }
            set
            {
                SetValue(value, nameof(BeginDate));
            }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        [JsonProperty(nameof(EndDate))]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? EndDate
        {
            get
            {
                // No check ties EndDate to BeginDate, so an end before the start is stored as
                // given.
                return GetValue<DateTime>(nameof(EndDate));
            }
            set
            {
                SetValue(value, nameof(EndDate));
            }
        }
        /// <summary>
        /// 最小包装转化系数
        /// </summary>
        [JsonProperty(nameof(MinPackageNum))]
        public string MinPackageNum
        {
            get
            {
                // The value is kept and returned as a string, so a caller that needs a number must
                // parse it, and text that is not a number is stored without complaint.
                return GetString(nameof(MinPackageNum));
            }
            set
            {
                SetValue(value, nameof(MinPackageNum));
            }
        }
        /// <summary>
        /// PREPARATIONUNIT
        /// </summary>
        [JsonProperty(nameof(MinPreparationUnit))]
        public string MinPreparationUnit
        {
            get
            {
                // MinPreparationUnit, MinPackageUnit and MinCostUnit are read and written under
                // those names, not the PREPARATIONUNIT, PACKAGEUNIT and COSTUNIT shown in their
                // summaries.
                return GetString(nameof(MinPreparationUnit));
            }
            set
            {
                SetValue(value, nameof(MinPreparationUnit));
            }
        }
        /// <summary>
        /// PACKAGEUNIT
        /// </summary>
        [JsonProperty(nameof(MinPackageUnit))]
        public string MinPackageUnit
        {
            get
            {
                return GetString(nameof(MinPackageUnit));
            }
            set
            {
                SetValue(value, nameof(MinPackageUnit));
            }
        }
        /// <summary>
        /// COSTUNIT
        /// </summary>
        [JsonProperty(nameof(MinCostUnit))]
        public string MinCostUnit
        {
            get
            {
                return GetString(nameof(MinCostUnit));
            }
            set
            {
                SetValue(value, nameof(MinCostUnit));
            }
        }
        /// <summary>
        /// 行政区划
        /// </summary>
        [JsonProperty(nameof(AreaCode))]
        public string AreaCode
        {
            get
            {
                return GetString(nameof(AreaCode));
            }
            set
            {
                // No format or length check is made on assignment; the string is handed to
                // SetValue as is.
                SetValue(value, nameof(AreaCode));
            }
        }
    }
}
