/*
 * Represents one row of the item dictionary as a set of properties that hold no fields of their
 * own: each getter reads its value from the inherited AttributeBaseModel through GetString, GetInt
 * or GetDateTime, and each setter passes the value to SetValue. The first group of properties
 * names its storage key as a string literal equal to the property name, while the later group
 * calls the same helpers with no key argument. Every property carries JsonProperty, so
 * Newtonsoft.Json includes it when an instance is serialized or deserialized, and the two date
 * properties are converted through JavaDateTimeConvert. No property checks or transforms its
 * value, and the class requires no particular order of calls.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 诊疗项目字典
    /// </summary>
    public class WdZhenLiao : AttributeBaseModel
    {
        /// <summary>
        /// 诊疗代码
        /// </summary>
        [JsonProperty] 
        public string ZlCode
        {
            // The key literal "ZlCode" matches the property name, and the getter and setter pass
            // the same literal, as every keyed property below does with its own name. Renaming the
            // property changes its JSON name, which follows the property name by default, but
            // leaves the stored key unchanged, so the two would no longer match.
            get { return GetString("ZlCode"); }
            set { SetValue(value, "ZlCode"); }
        } 
        /// <summary>
        /// 诊疗名称
        /// </summary>
        [JsonProperty] 
        public string ZlName
        {
            get { return GetString("ZlName"); }
            set { SetValue(value, "ZlName"); }
        } 
        /// <summary>
        /// 他名称
        /// </summary>
        [JsonProperty] 
        public string OtherName
        {
            get { return GetString("OtherName"); }
            set { SetValue(value, "OtherName"); }
        } 
        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty] 
        public string SpellCode
        {
            get { return GetString("SpellCode"); }
            set { SetValue(value, "SpellCode"); }
        } 
        /// <summary>
        /// 费用类别
        /// </summary>
        [JsonProperty] 
        public string FareType
        {
            get { return GetString("FareType"); }
            set { SetValue(value, "FareType"); }
        } 
        /// <summary>
        /// 财务类别
        /// </summary>
        [JsonProperty] 
        public string FinanceType
        {
            get { return GetString("FinanceType"); }
            set { SetValue(value, "FinanceType"); }
        } 
        /// <summary>
        /// 单价
        /// </summary>
        [JsonProperty] 
        public string Price
        {
            // Price is held as text, as are the regional prices and MinPrice and MaxPrice below,
            // so callers must parse it before doing arithmetic or range checks. Compared as
            // strings, "12.50" sorts before "9" because '1' precedes '9'.
            get { return GetString("Price"); }
            set { SetValue(value, "Price"); }
        } 
        /// <summary>
        /// 批准文号
        /// </summary>
        [JsonProperty] 
        public string ApprovalNumber
        {
            get { return GetString("ApprovalNumber"); }
            set { SetValue(value, "ApprovalNumber"); }
        } 
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty] 
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        } 
        /// <summary>
        /// 核算类型
        /// </summary>
        [JsonProperty] 
        public int CoreType
        {
            // CoreType is read through GetInt rather than GetString, as are MaxQuantity and
            // MinDay, so these three are the only keyed properties exposed as int instead of text.
            get { return GetInt("CoreType"); }
            set { SetValue(value, "CoreType"); }
        } 
        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty] 
        public string Unit
        {
            get { return GetString("Unit"); }
            set { SetValue(value, "Unit"); }
        } 
        /// <summary>
        /// 五笔代码
        /// </summary>
        [JsonProperty] 
        public string WubiCode
        {
            get { return GetString("WubiCode"); }
            set { SetValue(value, "WubiCode"); }
        } 
        /// <summary>
        /// 省价
        /// </summary>
        [JsonProperty] 
        public string ShengJia
        {
            // The four regional prices and Price are independent string values; the class does not
            // derive one from another or choose between them.
            get { return GetString("ShengJia"); }
            set { SetValue(value, "ShengJia"); }
        } 
        /// <summary>
        /// 市价
        /// </summary>
        [JsonProperty] 
        public string ShiJia
        {
            get { return GetString("ShiJia"); }
            set { SetValue(value, "ShiJia"); }
        } 
        /// <summary>
        /// 县价
        /// </summary>
        [JsonProperty] 
        public string XianJia
        {
            get { return GetString("XianJia"); }
            set { SetValue(value, "XianJia"); }
        } 
        /// <summary>
        /// 区价
        /// </summary>
        [JsonProperty] 
        public string QuJia
        {
            get { return GetString("QuJia"); }
            set { SetValue(value, "QuJia"); }
        } 
        /// <summary>
        /// 最小价格
        /// </summary>
        [JsonProperty] 
        public string MinPrice
        {
            // MinPrice and MaxPrice are stored separately with no comparison here, so any rule
            // that MinPrice is at most MaxPrice, or that Price lies between them, applies only
            // where the values are set or used.
            get { return GetString("MinPrice"); }
            set { SetValue(value, "MinPrice"); }
        } 
        /// <summary>
        /// 最大价格
        /// </summary>
        [JsonProperty] 
        public string MaxPrice
        {
            get { return GetString("MaxPrice"); }
            set { SetValue(value, "MaxPrice"); }
        } 
        /// <summary>
        /// 开单科室
        /// </summary>
        [JsonProperty] 
        public string HsDept
        {
            get { return GetString("HsDept"); }
            set { SetValue(value, "HsDept"); }
        } 
        /// <summary>
        /// 检查方式
        /// </summary>
        [JsonProperty] 
        public string InspectType
        {
            get { return GetString("InspectType"); }
            set { SetValue(value, "InspectType"); }
        } 
        /// <summary>
        /// 项目代码
        /// </summary>
        [JsonProperty] 
        public string WjCode
        {
            get { return GetString("WjCode"); }
            set { SetValue(value, "WjCode"); }
        } 
        /// <summary>
        /// 能否外带
        /// </summary>
        [JsonProperty] 
        public string IsOutHospital
        {
            // Yes/no style flags such as this one and ValidSign are kept as strings, so their
            // allowed values are whatever callers and the stored data use; no boolean conversion
            // happens in this class.
            get { return GetString("IsOutHospital"); }
            set { SetValue(value, "IsOutHospital"); }
        } 
        /// <summary>
        /// 有效符号
        /// </summary>
        [JsonProperty] 
        public string ValidSign
        {
            get { return GetString("ValidSign"); }
            set { SetValue(value, "ValidSign"); }
        } 
        /// <summary>
        /// 最大数量
        /// </summary>
        [JsonProperty] 
        public int MaxQuantity
        {
            // MaxQuantity and MinDay are plain ints with no range check, so zero or a negative
            // number is stored and returned just as given.
            get { return GetInt("MaxQuantity"); }
            set { SetValue(value, "MaxQuantity"); }
        } 
        /// <summary>
        /// 最小间隔天数
        /// </summary>
        [JsonProperty] 
        public int MinDay
        {
            get { return GetInt("MinDay"); }
            set { SetValue(value, "MinDay"); }
        } 
        /// <summary>
        /// 品种代码
        /// </summary>
        [JsonProperty] 
        public string PtCode
        {
            get { return GetString("PtCode"); }
            set { SetValue(value, "PtCode"); }
        } 
        /// <summary>
        /// 项目单位代码
        /// </summary>
        [JsonProperty] 
        public string WjUnitCode
        {
            get { return GetString("WjUnitCode"); }
            set { SetValue(value, "WjUnitCode"); }
        } 
        /// <summary>  
        /// 构造函数  
        /// </summary>  
        public WdZhenLiao()
        {

        }

        /// <summary>
        /// From here on the expression-bodied properties call GetString, GetDateTime and SetValue
        /// without a key string, unlike the keyed properties above, so their storage key is not
        /// written out in this class.
        /// </summary>
        [JsonProperty]
        public string BigType { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// The value is read and written through JavaDateTimeConvert instead of Newtonsoft.Json's
        /// default date handling. As a non-nullable DateTime it cannot be null, so whatever
        /// GetDateTime returns for an unset value is what an empty date becomes.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CreationDate { get => GetDateTime(); set => SetValue(value); }

        [JsonProperty]
        public string DailyFlag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Description { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DosageStep { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ExempFlag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string FeeFlag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string FeiLeiCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Flags { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string HaveNDiffPriceType { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string HistoryFlag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string HospCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IntlCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IsFloatPrice { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IsInternet { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Modifier { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// ModifyDate uses the same converter as CreationDate, so both dates share one JSON format;
        /// a new DateTime property added without this attribute would fall back to the default
        /// format instead.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime ModifyDate { get => GetDateTime(); set => SetValue(value); }

        [JsonProperty]
        public string NormalDose { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OpState { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OrgCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PriceFloat { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string QingFlag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string SelfLimitedPay { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string SmallType { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string SpecFlag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string StockFlag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string TempSaveZlCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// The property name Type is the same as System.Type. Inside this class, the bare name Type
        /// refers to this string property, so code here must write System.Type to mean the
        /// framework type.
        /// </summary>
        [JsonProperty]
        public string Type { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string WhoFlag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string WholeName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YlSign { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// ZlId is a string separate from ZlCode, and nothing in this class links the two or checks
        /// that either is present.
        /// </summary>
        [JsonProperty]
        public string ZlId { get => GetString(); set => SetValue(value); }
    }
}
