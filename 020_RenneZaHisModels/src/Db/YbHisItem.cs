/*
 * Exposes one charge-item record as typed, JSON-serializable properties over the key-value storage
 * inherited from DictionaryModel. Each property reads its value from the base store under a fixed
 * upper-case key and writes back through SetValue under the same key, so the dictionary is the
 * only state. String properties go through GetString. Numeric, boolean and date properties cast
 * the raw object from GetValue to a nullable type. Json.NET serializes the C# property names,
 * while a few properties swap in custom converters for their JSON form.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Declares no fields, so an instance carries only what sits in the inherited dictionary. The
    /// getter and setter of each property must name the same key. If one string is renamed alone,
    /// writes land under one key and reads look under another.
    /// </summary>
    public class YbHisItem : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            // SetValue takes the value first and the key second, the reverse of the getter's
            // single key argument. Every setter below follows this order.
            get { return base.GetString("HOSPITAL_CODE"); }
            set { this.SetValue(value, "HOSPITAL_CODE"); }
        }

        /// <summary>
        /// 医疗类别
        /// </summary>
        [JsonProperty]
        public string YlType
        {
            get { return base.GetString("YL_TYPE"); }
            set { this.SetValue(value, "YL_TYPE"); }
        }

        /// <summary>
        /// 医院等级
        /// </summary>
        [JsonProperty]
        public int? HospLevel
        {
            // The unboxing cast (int?) succeeds only when the stored object is null or a boxed
            // int. A value stored as a boxed long or decimal, such as 3L, throws
            // InvalidCastException here rather than converting. A key that holds null yields a
            // null HospLevel.
            get { return (int?)this.GetValue("HOSP_LEVEL"); }
            set { this.SetValue(value,"HOSP_LEVEL"); }
        }

        /// <summary>
        /// HIS项目代码
        /// </summary>
        [JsonProperty]
        public string HisCode
        {
            // HisCode and FareItemId are stored under separate keys, and nothing here keeps them
            // in step. Setting one leaves the other unchanged.
            get { return base.GetString("HIS_CODE"); }
            set { this.SetValue(value, "HIS_CODE"); }
        }

        /// <summary>
        /// 收费项目代码
        /// </summary>
        [JsonProperty]
        public string FareItemId
        {
            get { return base.GetString("FARE_ITEM_ID"); }
            set { this.SetValue(value, "FARE_ITEM_ID"); }
        }

        /// <summary>
        /// 是否医保
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsMedical
        {
            // The cast accepts only null or a boxed bool, so a stored 0/1 integer or "Y"/"N"
            // string would throw. The JavaBoolConvert attribute replaces Json.NET's default bool
            // handling for this property's JSON.
            get { return (bool?)this.GetValue("IS_MEDICAL"); }
            set { this.SetValue(value,"IS_MEDICAL"); }
        }

        /// <summary>
        /// JavaDateTimeConvert handles this property's JSON instead of Json.NET's default date
        /// handling. BeginDate and EndDate sit under independent keys, and nothing in this class
        /// requires BeginDate to fall before EndDate.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? BeginDate
        {
            get { return (DateTime?)this.GetValue("BEGIN_DATE"); }
            set { this.SetValue(value,"BEGIN_DATE"); }
        }

        /// <summary>
        /// Desc:收费项目名称
        /// </summary>
        [JsonProperty]
        public string FareName
        {
            get { return base.GetString("FARE_NAME"); }
            set { this.SetValue(value, "FARE_NAME"); }
        }

        [JsonProperty]
        public decimal? Price
        {
            // Like the other decimal? getters, this one needs the stored object to be a boxed
            // decimal or null. A boxed double such as 12.5d throws instead of becoming 12.5m.
            get { return (decimal?)this.GetValue("PRICE"); }
            set { this.SetValue(value,"PRICE"); }
        }

        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            get { return base.GetString("PY_CODE"); }
            set { this.SetValue(value, "PY_CODE"); }
        }

        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode
        {
            get { return base.GetString("WB_CODE"); }
            set { this.SetValue(value, "WB_CODE"); }
        }

        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty]
        public string Spec
        {
            // Spec and Ybspec are stored under different keys (SPEC and YBSPEC), so the two values
            // are kept apart.
            get { return base.GetString("SPEC"); }
            set { this.SetValue(value, "SPEC"); }
        }

        [JsonProperty]
        public string HisClass
        {
            get { return base.GetString("HIS_CLASS"); }
            set { this.SetValue(value, "HIS_CLASS"); }
        }

        [JsonProperty]
        public string Unit
        {
            get { return base.GetString("UNIT"); }
            set { this.SetValue(value, "UNIT"); }
        }

        [JsonProperty]
        public string Pzwh
        {
            // Pzwh and Ybpzwh hold distinct values under the keys PZWH and YBPZWH. Writing one
            // never touches the other.
            get { return base.GetString("PZWH"); }
            set { this.SetValue(value, "PZWH"); }
        }

        [JsonProperty]
        public string Producer
        {
            get { return base.GetString("PRODUCER"); }
            set { this.SetValue(value, "PRODUCER"); }
        }

        /// <summary>
        /// Desc:医保编码
        /// </summary>
        [JsonProperty]
        public string YbCode
        {
            get { return base.GetString("YB_CODE"); }
            set { this.SetValue(value, "YB_CODE"); }
        }

        /// <summary>
        /// Desc:医保收费项目名称
        /// </summary>
        [JsonProperty]
        public string YbFareName
        {
            get { return base.GetString("YB_FARE_NAME"); }
            set { this.SetValue(value, "YB_FARE_NAME"); }
        }

        /// <summary>
        /// 医保单价
        /// </summary>
        [JsonProperty]
        public decimal? YbPrice
        {
            // YbPrice is independent of Price. Both are nullable, so a record may carry either
            // price, both, or neither.
            get { return (decimal?)this.GetValue("YB_PRICE"); }
            set { this.SetValue(value,"YB_PRICE"); }
        }

        /// <summary>
        /// 医保规格
        /// </summary>
        [JsonProperty]
        public string Ybspec
        {
            get { return base.GetString("YBSPEC"); }
            set { this.SetValue(value, "YBSPEC"); }
        }

        /// <summary>
        /// Desc:医保类别
        /// </summary>
        [JsonProperty]
        public string YbClass
        {
            get { return base.GetString("YB_CLASS"); }
            set { this.SetValue(value, "YB_CLASS"); }
        }

        /// <summary>
        /// Desc:医保批准文号
        /// </summary>
        [JsonProperty]
        public string Ybpzwh
        {
            get { return base.GetString("YBPZWH"); }
            set { this.SetValue(value, "YBPZWH"); }
        }

        [JsonProperty]
        public string Remark
        {
            get { return base.GetString("REMARK"); }
            set { this.SetValue(value, "REMARK"); }
        }

        [JsonProperty]
        public string Op
        {
            // Op and Opact are separate string keys (OP and OPACT) with no link enforced between
            // them.
            get { return base.GetString("OP"); }
            set { this.SetValue(value, "OP"); }
        }

        /// <summary>
        /// 审核状态
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsCheck
        {
            // IsCheck follows the same boxed-bool cast and converter rules as IsMedical.
            // CheckStatus and CheckType below are plain strings under their own keys and are not
            // derived from this flag.
            get { return (bool?)this.GetValue("IS_CHECK"); }
            set { this.SetValue(value,"IS_CHECK"); }
        }

        /// <summary>
        /// 计价方式
        /// </summary>
        [JsonProperty]
        public string ChargeType
        {
            get { return base.GetString("CHARGE_TYPE"); }
            set { this.SetValue(value, "CHARGE_TYPE"); }
        }

        /// <summary>
        /// Desc:定价批件编号
        /// </summary>
        [JsonProperty]
        public string BillNo
        {
            // BillNo is read as a string, so any value reaching the dictionary under BILL_NO comes
            // back through GetString, not a typed cast.
            get { return base.GetString("BILL_NO"); }
            set { this.SetValue(value, "BILL_NO"); }
        }

        /// <summary>
        /// 检查状态
        /// </summary>
        [JsonProperty]
        public string CheckStatus {
            get { return base.GetString("CHECK_STATUS"); }
            set { this.SetValue(value, "CHECK_STATUS"); }
        }

        /// <summary>
        /// 检查类型
        /// </summary>
        [JsonProperty]
        public string CheckType
        {
            get { return base.GetString("CHECK_TYPE"); }
            set { this.SetValue(value, "CHECK_TYPE"); }
        }

        [JsonProperty]
        public string Opact
        {
            get { return base.GetString("OPACT"); }
            set { this.SetValue(value, "OPACT"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            // RecDate shares the DateTime? cast and JavaDateTimeConvert treatment of BeginDate and
            // EndDate. A stored date string rather than a boxed DateTime fails the cast.
            get { return (DateTime?)this.GetValue("REC_DATE"); }
            set { this.SetValue(value,"REC_DATE"); }
        }

        /// <summary>
        /// 医保统计类别
        /// </summary>
        [JsonProperty]
        public string YbtjClass
        {
            get { return base.GetString("YBTJ_CLASS"); }
            set { this.SetValue(value, "YBTJ_CLASS"); }
        }

        /// <summary>
        /// 自负比例
        /// </summary>
        [JsonProperty]
        public decimal? Zfbl
        {
            // Zfbl is a decimal? like Price. For example, a stored boxed decimal 0.2m returns 0.2,
            // while a boxed double 0.2 throws InvalidCastException.
            get { return (decimal?)this.GetValue("ZFBL"); }
            set { this.SetValue(value,"ZFBL"); }
        }

        [JsonProperty]
        public int? CoreType
        {
            // CoreType needs a boxed int or null, just as HospLevel does.
            get { return (int?)this.GetValue("CORE_TYPE"); }
            set { this.SetValue(value,"CORE_TYPE"); }
        }

        /// <summary>
        /// 医保类型
        /// </summary>
        [JsonProperty]
        public string YbType
        {
            get { return base.GetString("YB_TYPE"); }
            set { this.SetValue(value, "YB_TYPE"); }
        }

        /// <summary>
        /// 医保收费类型
        /// </summary>
        [JsonProperty]
        public string YbFareType
        {
            get { return base.GetString("YB_FARE_TYPE"); }
            set { this.SetValue(value, "YB_FARE_TYPE"); }
        }

        [JsonProperty]
        public string CountryYbCode
        {
            // CountryYbCode is stored apart from YbCode, so the two codes can differ on one
            // record.
            get { return base.GetString("COUNTRY_YB_CODE"); }
            set { this.SetValue(value, "COUNTRY_YB_CODE"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? EndDate
        {
            // A null EndDate is simply a missing value under END_DATE. The property applies no
            // default or open-ended meaning to it.
            get { return (DateTime?)this.GetValue("END_DATE"); }
            set { this.SetValue(value,"END_DATE"); }
        }

        /// <summary>
        /// 医保机构名称
        /// </summary>
        [JsonProperty]
        public string CountryYbName
        {
            get { return base.GetString("COUNTRY_YB_NAME"); }
            set { this.SetValue(value, "COUNTRY_YB_NAME"); }
        }

        /// <summary>
        /// 级限名称
        /// </summary>
        [JsonProperty]
        public string JxName
        {
            get { return base.GetString("JX_NAME"); }
            set { this.SetValue(value, "JX_NAME"); }
        }

        /// <summary>
        /// 性医保编码1
        /// </summary>
        [JsonProperty]
        public string P1
        {
            // P1 through P9 and P0 each map to a key spelled the same as the property name. They
            // are independent strings, with no ordering or uniqueness enforced among them.
            get { return base.GetString("P1"); }
            set { this.SetValue(value, "P1"); }
        }

        /// <summary>
        /// 医保编码2
        /// </summary>
        [JsonProperty]
        public string P2
        {
            get { return base.GetString("P2"); }
            set { this.SetValue(value, "P2"); }
        }

        /// <summary>
        /// 医保编码3
        /// </summary>
        [JsonProperty]
        public string P3
        {
            get { return base.GetString("P3"); }
            set { this.SetValue(value, "P3"); }
        }

        /// <summary>
        /// 医保编码4
        /// </summary>
        [JsonProperty]
        public string P4
        {
            get { return base.GetString("P4"); }
            set { this.SetValue(value, "P4"); }
        }

        /// <summary>
        /// 医保编码5
        /// </summary>
        [JsonProperty]
        public string P5
        {
            get { return base.GetString("P5"); }
            set { this.SetValue(value, "P5"); }
        }

        /// <summary>
        /// 医保编码6
        /// </summary>
        [JsonProperty]
        public string P6
        {
            get { return base.GetString("P6"); }
            set { this.SetValue(value, "P6"); }
        }

        /// <summary>
        /// 医保编码7
        /// </summary>
        [JsonProperty]
        public string P7
        {
            get { return base.GetString("P7"); }
            set { this.SetValue(value, "P7"); }
        }

        /// <summary>
        /// 医保编码8
        /// </summary>
        [JsonProperty]
        public string P8
        {
            get { return base.GetString("P8"); }
            set { this.SetValue(value, "P8"); }
        }

        /// <summary>
        /// 医保编码9
        /// </summary>
        [JsonProperty]
        public string P9
        {
            get { return base.GetString("P9"); }
            set { this.SetValue(value, "P9"); }
        }

        /// <summary>
        /// 医保编码0
        /// </summary>
        [JsonProperty]
        public string P0
        {
            // P0 is the last of the ten numbered keys. Its doc comment numbers it 0 after 9,
            // matching the property name rather than a position.
            get { return base.GetString("P0"); }
            set { this.SetValue(value, "P0"); }
        }

    }
}
