/*
 * Exposes one settlement detail row as typed properties over the key/value storage inherited from
 * DictionaryModel. Each getter reads a column key and each setter writes back under the same key,
 * so the class keeps no fields of its own. Strings go through GetString, the Id through GetLong,
 * and other numbers and dates through GetValue with a nullable cast. Two pairs of properties share
 * a key, so each pair gives two views of one stored value. Every property carries JsonProperty,
 * and the two date properties also name JavaDateTimeConvert for JSON.
 */
using System;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 结算明细表集合
    /// </summary>
    public class MzSettlementDetail : Common.Model.DictionaryModel
    {
        /// <summary>
        /// 费用ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long Id
        {
            // The value lives under FBT_ID, while OldId reads MAIN_FBT_ID, a separate key, so
            // setting one id leaves the other unchanged.
            get => (GetLong("FBT_ID"));

            // Id is declared as a non-nullable long read through GetLong, so on this type it has
            // no null state, unlike the other numeric properties.
            set => SetValue(value, "FBT_ID");
        }
        /// <summary>
        /// 结算单号
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string SettlementCode
        {
            get => (GetString("GUA_NO"));

            set => SetValue(value, "GUA_NO");
        }
        /// <summary>
        /// 结算序号
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? Sign
        {
            // The nullable casts in this class are unboxing conversions. They give null when the
            // key holds null; otherwise the stored object must be exactly the target type, so a
            // boxed int or decimal under WINDOW would throw InvalidCastException instead of
            // converting.
            get => (long?)(GetValue("WINDOW"));

            set => SetValue(value, "WINDOW");
        }
        /// <summary>
        /// 项目编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ItemCode
        {
            get => (GetString("ITEM_CODE"));

            set => SetValue(value, "ITEM_CODE");
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ItemName
        {
            get => (GetString("ITEM_NAME"));

            set => SetValue(value, "ITEM_NAME");
        }
        /// <summary>
        /// 规格
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Specs
        {
            get => (GetString("SPECS"));

            set => SetValue(value, "SPECS");
        }
        /// <summary>
        /// 单位
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Unit
        {
            get => (GetString("UNIT"));

            set => SetValue(value, "UNIT");
        }
        /// <summary>
        /// 个数
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public float? Quantity
        {
            // Quantity is a float? under IND_AMOUNT while Price and Money are decimal?, so a
            // product such as Quantity times Price needs an explicit conversion first; for example
            // 2.5f cast to decimal gives 2.5m.
            get => (float?)(GetValue("IND_AMOUNT"));

            set => SetValue(value, "IND_AMOUNT");
        }
        /// <summary>
        /// 价格
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public decimal? Price
        {
            // Price and Money are stored separately under FEE_PRICE and FEE_TOTAL, and nothing
            // here derives one from the other, so setting Price leaves Money as it was.
            get => (decimal?)(GetValue("FEE_PRICE"));

            set => SetValue(value, "FEE_PRICE");
        }
        /// <summary>
        /// 金额
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public decimal? Money
        {
            get => (decimal?)(GetValue("FEE_TOTAL"));

            set => SetValue(value, "FEE_TOTAL");
        }
        /// <summary>
        /// 统计类别
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string CostCategoryId
        {
            get => (GetString("CLASS_CODE"));

            set => SetValue(value, "CLASS_CODE");
        }
        /// <summary>
        /// 医嘱发药标志，1表示发药，2表示退药
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? FaDrugStatus
        {
            // Any long, or null, is stored as given; nothing here limits the value to the two
            // codes named in the summary.
            get => (long?)(GetValue("BILL_FLAG"));

            set => SetValue(value, "BILL_FLAG");
        }
        /// <summary>
        /// 数量
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? RefundQuantity
        {
            // RefundQuantity reads WINDOW_ID, a different key from the WINDOW used by Sign, so the
            // two values are kept apart.
            get => (long?)(GetValue("WINDOW_ID"));

            set => SetValue(value, "WINDOW_ID");
        }
        /// <summary>
        /// 操作员编号
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string OperatorId
        {
            get => (GetString("OPER_CODE"));

            set => SetValue(value, "OPER_CODE");
        }
        /// <summary>
        /// 医保项目名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string YbName
        {
            get => (GetString("YbName"));

            set => SetValue(value, "YbName");
        }
        /// <summary>
        /// 医保项目编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string YbCode
        {
            get => (GetString("MED_LIST_CODG"));

            set => SetValue(value, "MED_LIST_CODG");
        }
        /// <summary>
        /// 剂型编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string JiXing
        {
            get => (GetString("PREP_CODE"));

            set => SetValue(value, "PREP_CODE");
        }
        /// <summary>
        /// 收费科室
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? ReceiveDept
        {
            // Both department properties are numeric, so the stored object must be a boxed long
            // for the cast to succeed.
            get => (long?)(GetValue("EXEC_DEPT_CODG"));

            set => SetValue(value, "EXEC_DEPT_CODG");
        }
        /// <summary>
        /// 销售单价
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public decimal? ExecUnitPrice
        {
            get => (decimal?)(GetValue("DOSAGE_AMOUNT"));

            set => SetValue(value, "DOSAGE_AMOUNT");
        }
        /// <summary>
        /// 开嘱科室
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? PrescriptDept
        {
            get => (long?)(GetValue("RECEIPT_DEPT_ID"));

            set => SetValue(value, "RECEIPT_DEPT_ID");
        }
        /// <summary>
        /// 开嘱医生
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string PrescribeDoctor
        {
            get => (GetString("BILL_OPER_CODE"));

            set => SetValue(value, "BILL_OPER_CODE");
        }
        /// <summary>
        /// 开嘱时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty, Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
        public DateTime? PrescriptTime
        {
            // JSON reads and writes this value through JavaDateTimeConvert. In memory it is held
            // under BILL_DATE, and the getter's cast needs a boxed DateTime or null.
            get => (DateTime?)(GetValue("BILL_DATE"));

            set => SetValue(value, "BILL_DATE");
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode
        {
            get => (GetString("DISTRICT_CODE"));

            set => SetValue(value, "DISTRICT_CODE");
        }
        /// <summary>
        /// 用药频次
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string FrequencyName
        {
            get => (GetString("TIMES"));

            set => SetValue(value, "TIMES");
        }
        /// <summary>
        /// 用药途径
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string DrugWayName
        {
            get => (GetString("ROUTE_CODE"));

            set => SetValue(value, "ROUTE_CODE");
        }
        /// <summary>
        /// 每次用量
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Dosage
        {
            get => (GetString("DOSAGE_QUANTITY"));

            set => SetValue(value, "DOSAGE_QUANTITY");
        }
        /// <summary>
        /// 每次用量单位
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string DbName
        {
            get => (GetString("DOSAGE_UNITS"));

            set => SetValue(value, "DOSAGE_UNITS");
        }
        /// <summary>
        /// 发票号
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string InvoiceNo
        {
            get => (GetString("INVOICE_CODE"));

            set => SetValue(value, "INVOICE_CODE");
        }
        /// <summary>
        /// 每次用量单位编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? DbId
        {
            // DbId uses the DOSAGE_UNITS key, which DbName also uses. DbName reads it as text
            // through GetString and DbId reads it as long?, getting null when the value is not a
            // long. Assigning a value to either property replaces the other's value.
            get => GetValue("DOSAGE_UNITS") as long?;

            // The setter writes when given a number, or when the key does not currently hold a
            // string. For example, DbName = "mg" followed by DbId = null leaves "mg" in place,
            // while DbId = 5 replaces it. Assigning null when the key holds null or a number
            // stores null.
            set { if (value.HasValue || !(GetValue("DOSAGE_UNITS") is string)) SetValue(value, "DOSAGE_UNITS"); }
        }
        /// <summary>
        /// 折扣金额
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? DiscountMoney
        {
            // DiscountMoney is a long? under DERATE_FEE, unlike the decimal? Price and Money, so
            // it holds whole numbers only, and a fractional amount such as 1.50 cannot be stored
            // here as is.
            get => (long?)(GetValue("DERATE_FEE"));

            set => SetValue(value, "DERATE_FEE");
        }
        /// <summary>
        /// 附属
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string FuShu
        {
            get => (GetString("ATTRIBUTE_CODE"));

            set => SetValue(value, "ATTRIBUTE_CODE");
        }
        /// <summary>
        /// 删除标志
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Status
        {
            get => (GetString("DEL_FLAG"));

            set => SetValue(value, "DEL_FLAG");
        }
        /// <summary>
        /// 医嘱发药人
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string FaDrugPerson
        {
            get => (GetString("CHARGE_OPER_CODE"));

            set => SetValue(value, "CHARGE_OPER_CODE");
        }
        /// <summary>
        /// 发药日期
        /// </summary>
        [Newtonsoft.Json.JsonProperty, Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
        public DateTime? FaDrugTime
        {
            // As with PrescriptTime, JSON goes through JavaDateTimeConvert, and the stored object
            // under CHARGE_DATE must be a DateTime or null for the cast.
            get => (DateTime?)(GetValue("CHARGE_DATE"));

            set => SetValue(value, "CHARGE_DATE");
        }
        /// <summary>
        /// 药房编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? PharmacyId
        {
            get => (long?)(GetValue("CONFIRM_FLAG"));

            set => SetValue(value, "CONFIRM_FLAG");
        }
        /// <summary>
        /// 药库编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string DrugStockId
        {
            get => (GetString("RECIPE_SEQ"));

            set => SetValue(value, "RECIPE_SEQ");
        }
        /// <summary>
        /// 项目序列号
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ItemSerialNumber
        {
            get => (GetString("CERTIFICATE_NO"));

            set => SetValue(value, "CERTIFICATE_NO");
        }
        /// <summary>
        /// 项目单大中小分类
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? YzCostRecId
        {
            get => (long?)(GetValue("FEE_OPER_CODE"));

            set => SetValue(value, "FEE_OPER_CODE");
        }
        /// <summary>
        /// 医嘱发药人编号
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? FaDrugPersonId
        {
            // FaDrugPersonId and FaDrugPerson share CHARGE_OPER_CODE. The id is read as long?
            // (null when the value is not a long) and the person through GetString, so writing a
            // value to one overwrites the other.
            get => GetValue("CHARGE_OPER_CODE") as long?;

            // This uses the same guard as DbId. A null assignment does not clear a string written
            // through FaDrugPerson: after FaDrugPerson = "A01", setting FaDrugPersonId = null
            // keeps "A01", while FaDrugPersonId = 7 replaces it.
            set { if (value.HasValue || !(GetValue("CHARGE_OPER_CODE") is string)) SetValue(value, "CHARGE_OPER_CODE"); }
        }
        /// <summary>
        /// 原费用ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? OldId
        {
            // OldId is nullable, so a row can carry no MAIN_FBT_ID at all, unlike the non-nullable
            // Id.
            get => (long?)(GetValue("MAIN_FBT_ID"));

            set => SetValue(value, "MAIN_FBT_ID");
        }
        /// <summary>
        /// 处方号
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string PrescriptionCode
        {
            get => (GetString("RECIPE_NO"));

            set => SetValue(value, "RECIPE_NO");
        }
        /// <summary>
        /// 包装量
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public decimal? MinPackageNum
        {
            // The decimal? cast requires a boxed decimal under FOREIGN_ID; a boxed long or double
            // stored there would make the getter throw.
            get => (decimal?)(GetValue("FOREIGN_ID"));

            set => SetValue(value, "FOREIGN_ID");
        }
        /// <summary>
        /// 包装单位
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string MinPackageUnit
        {
            get => (GetString("INDICATORS"));

            set => SetValue(value, "INDICATORS");
        }
        /// <summary>
        /// 自费标志
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int? SelfFunded
        {
            // SelfFunded is an int?, unlike the long? properties above, so the stored value must
            // be a boxed int; a boxed long under FROM_FLAG makes the cast throw.
            get => (int?)(GetValue("FROM_FLAG"));

            set => SetValue(value, "FROM_FLAG");
        }

        /// <summary>
        /// These last three members pass no key to GetString, GetValue or SetValue, unlike every
        /// property above, so the key they use is decided inside the base class methods.
        /// </summary>
        [JsonProperty]
        public string FeeCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string FeeName { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// PlanPrice uses the generic GetValue&lt;decimal?&gt; instead of casting the result, so
        /// the conversion to decimal? happens inside that call rather than through an unboxing cast
        /// here.
        /// </summary>
        [JsonProperty]
        public decimal? PlanPrice { get => GetValue<decimal?>(); set => SetValue(value); }
    }
}
