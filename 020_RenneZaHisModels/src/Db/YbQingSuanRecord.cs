/*
 * Two dictionary-backed models describe one settlement from two angles: YbQingSuanRecord holds the
 * hospital's settlement request with its cost split, operator, dates and status, and
 * YbQingSuanYbData holds a settlement row with a wider breakdown by fund. No property has a
 * backing field. Each getter reads a value from the DictionaryModel store under a key constant
 * declared outside this file, and each setter writes it back with SetValue. The JsonProperty
 * attributes let Newtonsoft.Json read and write these properties, so JSON and code share the same
 * store. Both classes define SerialNumber, HospitalCode and four of the cost properties under the
 * same names, so their values can be set side by side.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public partial class YbQingSuanRecord : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            // String properties go through GetString, so what an unset key returns is decided by
            // the base class and not here. The key constant and the property must stay paired in
            // both the getter and the setter, or reads and writes land on different entries.
            get => GetString(HospitalCodeKey);
            set => SetValue(value, HospitalCodeKey);
        }

        /// <summary>
        /// 结算单号
        /// </summary>
        [JsonProperty]
        public string ClrNumber
        {
            get => GetString(ClrNumberKey);
            set => SetValue(value, ClrNumberKey);
        }

        /// <summary>
        /// 结算类型
        /// </summary>
        [JsonProperty]
        public string ClrInsureType
        {
            get => GetString(ClrInsureTypeKey);
            set => SetValue(value, ClrInsureTypeKey);
        }

        /// <summary>
        /// ClrType has no description, unlike ClrInsureType above it; both are separate string
        /// entries with their own keys.
        /// </summary>
        [JsonProperty]
        public string ClrType
        {
            get => GetString(ClrTypeKey);
            set => SetValue(value, ClrTypeKey);
        }

        /// <summary>
        /// Like ClrType, this property is a plain string entry under its own key, read with
        /// GetString and written with SetValue.
        /// </summary>
        [JsonProperty]
        public string ClrYbHospitalCode
        {
            get => GetString(ClrYbHospitalCodeKey);
            set => SetValue(value, ClrYbHospitalCodeKey);
        }

        /// <summary>
        /// 总花费
        /// </summary>
        [JsonProperty]
        public decimal? TotalCost
        {
            // The cast to decimal? is an unboxing cast. A boxed decimal such as 12.5m comes back
            // as 12.5, and a null entry comes back as null. A boxed double or long under this key
            // throws InvalidCastException, so only decimal values or null may be stored here. The
            // same rule holds for every cost property in both classes.
            get => (decimal?)GetValue(TotalCostKey);
            set => SetValue(value, TotalCostKey);
        }


        /// <summary>
        /// 统筹支付
        /// </summary>
        [JsonProperty]
        public decimal? FundPaymentCost
        {
            get => (decimal?)GetValue(FundPaymentCostKey);
            set => SetValue(value, FundPaymentCostKey);
        }


        /// <summary>
        /// 大额支付
        /// </summary> 
        [JsonProperty]
        public decimal? LargePaymentCost
        {
            get => (decimal?)GetValue(LargePaymentCostKey);
            set => SetValue(value, LargePaymentCostKey);
        }


        /// <summary>
        /// 公务员补助
        /// </summary>
        [JsonProperty]
        public decimal? CivilServantsCost
        {
            get => (decimal?)GetValue(CivilServantsCostKey);
            set => SetValue(value, CivilServantsCostKey);
        }


        /// <summary>
        /// 门诊账户支付
        /// </summary>
        [JsonProperty]
        public decimal? AccountPaymentCost
        {
            get => (decimal?)GetValue(AccountPaymentCostKey);
            set => SetValue(value, AccountPaymentCostKey);
        }

        /// <summary>
        /// 操作人code
        /// </summary>
        [JsonProperty]
        public string ClrApplyUserId
        {
            // Operator code and name sit in two separate entries. Nothing here keeps them
            // consistent, so callers must set both together.
            get => GetString(ClrApplyUserIdKey);
            set => SetValue(value, ClrApplyUserIdKey);
        }

        /// <summary>
        /// 操作人名称
        /// </summary>
        [JsonProperty]
        public string ClrApplyUserName
        {
            get => GetString(ClrApplyUserNameKey);
            set => SetValue(value, ClrApplyUserNameKey);
        }

        /// <summary>
        /// 申请日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime ClrApplyDate
        {
            // The apply date is a non-nullable DateTime read through GetDateTime, so an unset key
            // still yields a value chosen by the base class. RecDate below is nullable and can
            // report that it is missing.
            get => GetDateTime(ClrApplyDateKey);
            set => SetValue(value, ClrApplyDateKey);
        }

        /// <summary>
        /// 结算日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            // JavaDateTimeConvert controls how this date is written to and read from JSON; the
            // store itself holds the DateTime? as set.
            get => (DateTime?)GetValue(RecDateKey);
            set => SetValue(value, RecDateKey);
        }

        /// <summary>
        /// 医保返回流水号
        /// </summary>
        [JsonProperty]
        public string ClrYbSerialNumber
        {
            get => GetString(ClrYbSerialNumberKey);
            set => SetValue(value, ClrYbSerialNumberKey);
        }

        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty]
        public int? Status
        {
            // Status is read by unboxing to int?, so only a boxed int or null may sit under
            // StatusKey. A boxed long read back from JSON would throw here.
            get => (int?)GetValue(StatusKey);
            set => SetValue(value, StatusKey);
        }

        /// <summary>
        /// 医疗分类 
        /// </summary>
        [JsonProperty]
        public string YlType
        {
            get => GetString(YlTypeKey);
            set => SetValue(value, YlTypeKey);
        }

        /// <summary>
        /// 结算序号  
        /// </summary>
        [JsonProperty]
        public long SerialNumber
        {
            // SerialNumber is a non-nullable long read through GetLong, unlike the nullable
            // numeric properties that are cast straight from GetValue.
            get => GetLong(SerialNumberKey);
            set => SetValue(value, SerialNumberKey);
        }

        /// <summary>
        /// 是否有诊疗数据  
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsHisHaveData
        {
            // The flag is stored as bool? and read by an unboxing cast. JavaBoolConvert handles
            // its JSON form, and only a boxed bool or null may be stored under this key.
            get => (bool?)GetValue(IsHisHaveDataKey);
            set => SetValue(value, IsHisHaveDataKey);
        }

        /// <summary>
        /// 区域分类  
        /// </summary>
        [JsonProperty]
        public int? AreaClassify
        {
            get => (int?)GetValue(AreaClassifyKey);
            set => SetValue(value, AreaClassifyKey);
        }

        /// <summary>
        /// The empty constructor only runs the base constructor, so a new record starts with no
        /// values set through these properties.
        /// </summary>
        public YbQingSuanRecord()
        {
        }

    }

    public partial class YbQingSuanYbData : DictionaryModel
    {
        /// <summary>
        /// 结算序号  
        /// </summary>
        [JsonProperty]
        public long SerialNumber
        {
            // The settlement-data class repeats SerialNumber with the same GetLong access. A
            // caller that pairs a YbQingSuanRecord with its YbQingSuanYbData can compare the two
            // values directly.
            get => GetLong(SerialNumberKey);
            set => SetValue(value, SerialNumberKey);
        }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get => GetString(HospitalCodeKey);
            set => SetValue(value, HospitalCodeKey);
        }

        /// <summary>
        /// 门诊/住院号  
        /// </summary> 
        [JsonProperty]
        public long? Mzorzy
        {
            // Mzorzy is a nullable long read by an unboxing cast, so the stored value must be a
            // boxed long or null. A boxed int under this key throws InvalidCastException.
            get => (long?)GetValue(MzorzyKey);
            set => SetValue(value, MzorzyKey);
        }

        /// <summary>
        /// 人员编号  
        /// </summary> 
        [JsonProperty]
        public string PersonCode
        {
            get => GetString(PersonCodeKey);
            set => SetValue(value, PersonCodeKey);
        }

        /// <summary>
        /// 结算号  
        /// </summary> 
        [JsonProperty]
        public string SettleCode
        {
            get => GetString(SettleCodeKey);
            set => SetValue(value, SettleCodeKey);
        }

        /// <summary>
        /// 挂号号  
        /// </summary> 
        [JsonProperty]
        public string RegisterCode
        {
            get => GetString(RegisterCodeKey);
            set => SetValue(value, RegisterCodeKey);
        }

        /// <summary>
        /// 姓名  
        /// </summary> 
        [JsonProperty]
        public string Name
        {
            get => GetString(NameKey);
            set => SetValue(value, NameKey);
        }

        /// <summary>
        /// 险种  
        /// </summary> 
        [JsonProperty]
        public string InsuType
        {
            get => GetString(InsuTypeKey);
            set => SetValue(value, InsuTypeKey);
        }


        /// <summary>
        /// 总金额  
        /// </summary> 
        [JsonProperty]
        public decimal? TotalFee
        {
            // TotalFee here matches TotalCost in YbQingSuanRecord. The property names differ
            // between the classes, so code that compares the two records has to map one to the
            // other explicitly.
            get => (decimal?)GetValue(TotalFeeKey);
            set => SetValue(value, TotalFeeKey);
        }


        /// <summary>
        /// 统筹金额
        /// </summary>
        [JsonProperty]
        public decimal? FundPaymentCost
        {
            get => (decimal?)GetValue(FundPaymentCostKey);
            set => SetValue(value, FundPaymentCostKey);
        }


        /// <summary>
        /// 大额金额  
        /// </summary> 
        [JsonProperty]
        public decimal? LargePaymentCost
        {
            get => (decimal?)GetValue(LargePaymentCostKey);
            set => SetValue(value, LargePaymentCostKey);
        }


        /// <summary>
        /// 公务员补助  
        /// </summary> 
        [JsonProperty]
        public decimal? CivilServantsCost
        {
            get => (decimal?)GetValue(CivilServantsCostKey);
            set => SetValue(value, CivilServantsCostKey);
        }

        /// <summary>
        /// 医疗救助  
        /// </summary> 
        [JsonProperty]
        public decimal? MedicalSupportCost
        {
            // This class carries the fund parts that YbQingSuanRecord lacks: medical support,
            // WeiJi, YouFu and other funds, each a separate decimal? entry with the same unboxing
            // rule.
            get => (decimal?)GetValue(MedicalSupportCostKey);
            set => SetValue(value, MedicalSupportCostKey);
        }

        /// <summary>
        /// 卫计基金  
        /// </summary> 
        [JsonProperty]
        public decimal? WeiJiCost
        {
            get => (decimal?)GetValue(WeiJiCostKey);
            set => SetValue(value, WeiJiCostKey);
        }


        /// <summary>
        /// 优抚基金  
        /// </summary> 
        [JsonProperty]
        public decimal? YouFuCost
        {
            get => (decimal?)GetValue(YouFuCostKey);
            set => SetValue(value, YouFuCostKey);
        }

        /// <summary>
        /// 其他基金  
        /// </summary> 
        [JsonProperty]
        public decimal? OtherFundsCost
        {
            get => (decimal?)GetValue(OtherFundsCostKey);
            set => SetValue(value, OtherFundsCostKey);
        }

        /// <summary>
        /// 门诊账户支付
        /// </summary>
        [JsonProperty]
        public decimal? AccountPaymentCost
        {
            get => (decimal?)GetValue(AccountPaymentCostKey);
            set => SetValue(value, AccountPaymentCostKey);
        }

        /// <summary>
        /// 结算日期  
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? SettleDate
        {
            // SettleDate uses the same converter as RecDate and ClrApplyDate, so all three dates
            // share one JSON format.
            get => (DateTime?)GetValue(SettleDateKey);
            set => SetValue(value, SettleDateKey);
        }

        /// <summary>
        /// 结算类型  
        /// </summary> 
        [JsonProperty]
        public string PayType
        {
            get => GetString(PayTypeKey);
            set => SetValue(value, PayTypeKey);
        }

        /// <summary>
        /// 参保机构医保编码  
        /// </summary> 
        [JsonProperty]
        public string InsuredCenterCode
        {
            // The insured-center code and the settle-center code are stored separately, so the two
            // centers can differ for the same row.
            get => GetString(InsuredCenterCodeKey);
            set => SetValue(value, InsuredCenterCodeKey);
        }

        /// <summary>
        /// 结算经办机构  
        /// </summary> 
        [JsonProperty]
        public string SettleCenterCode
        {
            get => GetString(SettleCenterCodeKey);
            set => SetValue(value, SettleCenterCodeKey);
        }

        /// <summary>
        /// As with YbQingSuanRecord, construction sets no values; every property starts from the
        /// base store's state for an unset key.
        /// </summary>
        public YbQingSuanYbData()
        {
        }

    }
}
