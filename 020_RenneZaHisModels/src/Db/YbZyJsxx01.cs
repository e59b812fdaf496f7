/*
 * Defines a settlement record whose properties do not hold their own values: every getter reads
 * from the DictionaryModel base and every setter writes back to it, using the property's own name
 * as the key. Each property is marked for Newtonsoft.Json serialization. Since no name is given in
 * the attribute, each JSON key matches the C# property name. SetlTime is the one property that
 * swaps in a custom converter for its value. The same store therefore feeds both the JSON form and
 * the typed properties, and the class does no calculation or checking of its own.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// The class declares no fields. All state lives in the base store, keyed by the string nameof
    /// yields. Renaming a property therefore changes both its store key and its JSON key, and data
    /// saved under the old name would no longer be read.
    /// </summary>
    public class YbZyJsxx01: DictionaryModel
    {
        ///<summary>
        /// 住院流水号
        ///</summary>
        [JsonProperty]
        public string Zylsh
        {
            // The explicit base qualifier calls the DictionaryModel implementation of GetString
            // directly. Whatever that method returns for a key never set is what callers see here.
            get => base.GetString(nameof(Zylsh));
            // SetValue takes the value first and the key second. Keeping that order matters
            // because both arguments of the string properties are strings, so a swap would still
            // compile.
            set => SetValue(value, nameof(Zylsh));
        }
        ///<summary>
        /// 医院代码
        ///</summary>
        [JsonProperty]
        public string HospitalCode
        {
            get => base.GetString(nameof(HospitalCode));
            set => SetValue(value, nameof(HospitalCode));
        }
        ///<summary>
        /// 个人编码
        ///</summary>
        [JsonProperty]
        public string Grbm
        {
            get => base.GetString(nameof(Grbm));
            set => SetValue(value, nameof(Grbm));
        }
        ///<summary>
        /// 医疗类型
        ///</summary>
        [JsonProperty]
        public string YlType
        {
            get => base.GetString(nameof(YlType));
            set => SetValue(value, nameof(YlType));
        }
        ///<summary>
        /// HIS结算号
        ///</summary>
        [JsonProperty]
        public string HisJslsh
        {
            get => base.GetString(nameof(HisJslsh));
            set => SetValue(value, nameof(HisJslsh));
        }
        ///<summary>
        /// 医保结算号
        ///</summary>
        [JsonProperty]
        public string YbJslsh
        {
            get => base.GetString(nameof(YbJslsh));
            set => SetValue(value, nameof(YbJslsh));
        }
        ///<summary>
        /// 姓名
        ///</summary>
        [JsonProperty]
        public string Name
        {
            get => base.GetString(nameof(Name));
            set => SetValue(value, nameof(Name));
        }
        ///<summary>
        /// 证件号码
        ///</summary>
        [JsonProperty]
        public string Zjhm
        {
            get => base.GetString(nameof(Zjhm));
            set => SetValue(value, nameof(Zjhm));
        }
        ///<summary>
        /// 医保结算类型
        ///</summary>
        [JsonProperty]
        public string YbpayType
        {
            get => base.GetString(nameof(YbpayType));
            set => SetValue(value, nameof(YbpayType));
        }
        ///<summary>
        /// 险种
        ///</summary>
        [JsonProperty]
        public string InsureType
        {
            // InsureType and XianZhong carry the same summary but use separate keys. Setting one
            // leaves the other as it was, so code that fills one and reads the other sees nothing.
            get => base.GetString(nameof(InsureType));
            set => SetValue(value, nameof(InsureType));
        }
        ///<summary>
        /// 险种
        ///</summary>
        [JsonProperty]
        public string XianZhong
        {
            get => base.GetString(nameof(XianZhong));
            set => SetValue(value, nameof(XianZhong));
        }
        ///<summary>
        /// 总金额
        ///</summary>
        [JsonProperty]
        public decimal? Zje
        {
            // If GetValue yields an object, this cast is an unboxing. It works only when the
            // stored value is null or a boxed decimal, so a boxed int or double put there by other
            // code would throw instead of converting.
            get => (decimal?)GetValue(nameof(Zje));
            // Assigning null is passed straight to SetValue, and the getter then reads back null.
            // A missing amount and a zero amount stay distinct.
            set => SetValue(value, nameof(Zje));
        }
        ///<summary>
        /// 个人账户支付
        ///</summary>
        [JsonProperty]
        public decimal? Grzhzf
        {
            // The payment parts (Grzhzf, Tczf, Qtzf, Grxjzf and the rest) are stored independently
            // of Zje. Nothing in this class checks that they add up to the total, so whoever fills
            // the record must keep them consistent.
            get => (decimal?)GetValue(nameof(Grzhzf));
            set => SetValue(value, nameof(Grzhzf));
        }
        ///<summary>
        /// 统筹支付
        ///</summary>
        [JsonProperty]
        public decimal? Tczf
        {
            get => (decimal?)GetValue(nameof(Tczf));
            set => SetValue(value, nameof(Tczf));
        }
        ///<summary>
        /// 其他支付
        ///</summary>
        [JsonProperty]
        public decimal? Qtzf
        {
            get => (decimal?)GetValue(nameof(Qtzf));
            set => SetValue(value, nameof(Qtzf));
        }
        ///<summary>
        /// 个人现金支付
        ///</summary>
        [JsonProperty]
        public decimal? Grxjzf
        {
            get => (decimal?)GetValue(nameof(Grxjzf));
            set => SetValue(value, nameof(Grxjzf));
        }
        ///<summary>
        /// 大病支付
        ///</summary>
        [JsonProperty]
        public decimal? BigPay
        {
            get => (decimal?)GetValue(nameof(BigPay));
            set => SetValue(value, nameof(BigPay));
        }
        ///<summary>
        /// 特测支付
        ///</summary>
        [JsonProperty]
        public decimal? Tceczf
        {
            get => (decimal?)GetValue(nameof(Tceczf));
            set => SetValue(value, nameof(Tceczf));
        }
        ///<summary>
        /// 账户余额
        ///</summary>
        [JsonProperty]
        public decimal? Zhye
        {
            // Zhye is stored only as given. No setter here adjusts it when a payment amount
            // changes.
            get => (decimal?)GetValue(nameof(Zhye));
            set => SetValue(value, nameof(Zhye));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public decimal? Rn1
        {
            // Rn1 to Rn10 are untyped spare slots that only take decimal values. Any meaning for
            // them has to come from the code that fills and reads the record.
            get => (decimal?)GetValue(nameof(Rn1));
            set => SetValue(value, nameof(Rn1));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public decimal? Rn2
        {
            get => (decimal?)GetValue(nameof(Rn2));
            set => SetValue(value, nameof(Rn2));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public decimal? Rn3
        {
            get => (decimal?)GetValue(nameof(Rn3));
            set => SetValue(value, nameof(Rn3));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public decimal? Rn4
        {
            get => (decimal?)GetValue(nameof(Rn4));
            set => SetValue(value, nameof(Rn4));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public decimal? Rn5
        {
            get => (decimal?)GetValue(nameof(Rn5));
            set => SetValue(value, nameof(Rn5));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public decimal? Rn6
        {
            get => (decimal?)GetValue(nameof(Rn6));
            set => SetValue(value, nameof(Rn6));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public decimal? Rn7
        {
            get => (decimal?)GetValue(nameof(Rn7));
            set => SetValue(value, nameof(Rn7));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public decimal? Rn8
        {
            get => (decimal?)GetValue(nameof(Rn8));
            set => SetValue(value, nameof(Rn8));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public decimal? Rn9
        {
            get => (decimal?)GetValue(nameof(Rn9));
            set => SetValue(value, nameof(Rn9));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public decimal? Rn10
        {
            get => (decimal?)GetValue(nameof(Rn10));
            set => SetValue(value, nameof(Rn10));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc1
        {
            // Rc1 to Rc10 are the string counterparts of the Rn spare slots. They are read through
            // GetString, not through a cast like the decimal properties.
            get => base.GetString(nameof(Rc1));
            set => SetValue(value, nameof(Rc1));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc2
        {
            get => base.GetString(nameof(Rc2));
            set => SetValue(value, nameof(Rc2));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc3
        {
            get => base.GetString(nameof(Rc3));
            set => SetValue(value, nameof(Rc3));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc4
        {
            get => base.GetString(nameof(Rc4));
            set => SetValue(value, nameof(Rc4));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc5
        {
            get => base.GetString(nameof(Rc5));
            set => SetValue(value, nameof(Rc5));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc6
        {
            get => base.GetString(nameof(Rc6));
            set => SetValue(value, nameof(Rc6));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc7
        {
            get => base.GetString(nameof(Rc7));
            set => SetValue(value, nameof(Rc7));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc8
        {
            get => base.GetString(nameof(Rc8));
            set => SetValue(value, nameof(Rc8));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc9
        {
            get => base.GetString(nameof(Rc9));
            set => SetValue(value, nameof(Rc9));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc10
        {
            get => base.GetString(nameof(Rc10));
            set => SetValue(value, nameof(Rc10));
        }
        ///<summary>
        /// 医保单据号
        ///</summary>
        [JsonProperty]
        public string YbDjlsh
        {
            // YbDjlsh is kept apart from YbJslsh and HisJslsh. Each is its own key, so storing one
            // number never fills in another.
            get => base.GetString(nameof(YbDjlsh));
            set => SetValue(value, nameof(YbDjlsh));
        }
        ///<summary>
        /// 结算时间
        ///</summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? SetlTime
        {
            // Same unboxing rule as the decimals: the stored value must be null or a boxed
            // DateTime for the cast to succeed. The JsonConverter attribute affects only how
            // Newtonsoft writes and reads this one property. It has no effect on what SetValue
            // stores.
            get => (DateTime?)GetValue(nameof(SetlTime));
            set => SetValue(value, nameof(SetlTime));
        }
        /// <summary>
        /// ClrNumber has no summary. Like the others, it is a plain string stored under its own
        /// name and serialized under that same name.
        /// </summary>
        [JsonProperty]
        public string ClrNumber
        {
            get => base.GetString(nameof(ClrNumber));
            set => SetValue(value, nameof(ClrNumber));
        }
        ///<summary>
        /// 保留字段(一般结算类：医疗费总费用)
        ///</summary>
        [JsonProperty]
        public decimal? Rn11
        {
            // Rn11 to Rn20 are filled with the general-settlement figures named in their
            // summaries. They are still plain stored values: none is worked out from Zje or from
            // each other.
            get => (decimal?)GetValue(nameof(Rn11));
            set => SetValue(value, nameof(Rn11));
        }
        ///<summary>
        /// 保留字段(一般结算类：医疗费自费金额)
        ///</summary>
        [JsonProperty]
        public decimal? Rn12
        {
            get => (decimal?)GetValue(nameof(Rn12));
            set => SetValue(value, nameof(Rn12));
        }
        ///<summary>
        /// 保留字段(一般结算类：医疗费自付金额)
        ///</summary>
        [JsonProperty]
        public decimal? Rn13
        {
            get => (decimal?)GetValue(nameof(Rn13));
            set => SetValue(value, nameof(Rn13));
        }
        ///<summary>
        /// 保留字段(一般结算类：医疗费支付±调整金额)
        ///</summary>
        [JsonProperty]
        public decimal? Rn14
        {
            // Rn14 is documented as a plus-or-minus adjustment. The nullable decimal accepts
            // negative values without any check, so the sign carries through as given.
            get => (decimal?)GetValue(nameof(Rn14));
            set => SetValue(value, nameof(Rn14));
        }
        ///<summary>
        /// 保留字段(一般结算类：起付线标准)
        ///</summary>
        [JsonProperty]
        public decimal? Rn15
        {
            get => (decimal?)GetValue(nameof(Rn15));
            set => SetValue(value, nameof(Rn15));
        }
        ///<summary>
        /// 保留字段(一般结算类：军残补助支付)
        ///</summary>
        [JsonProperty]
        public decimal? Rn16
        {
            get => (decimal?)GetValue(nameof(Rn16));
            set => SetValue(value, nameof(Rn16));
        }
        ///<summary>
        /// 保留字段(一般结算类：定额107支付)
        ///</summary>
        [JsonProperty]
        public decimal? Rn17
        {
            get => (decimal?)GetValue(nameof(Rn17));
            set => SetValue(value, nameof(Rn17));
        }
        ///<summary>
        /// 保留字段(一般结算类：养老支付)
        ///</summary>
        [JsonProperty]
        public decimal? Rn18
        {
            get => (decimal?)GetValue(nameof(Rn18));
            set => SetValue(value, nameof(Rn18));
        }
        ///<summary>
        /// 保留字段(一般结算类：调剂系数)
        ///</summary>
        [JsonProperty]
        public decimal? Rn19
        {
            // Rn19 is documented as a coefficient, not a money amount. It is stored as the same
            // nullable decimal with no scaling, so a value of 0.95 reads back as 0.95.
            get => (decimal?)GetValue(nameof(Rn19));
            set => SetValue(value, nameof(Rn19));
        }
        ///<summary>
        /// 保留字段(一般结算类：合计)
        ///</summary>
        [JsonProperty]
        public decimal? Rn20
        {
            // Rn20 is documented as a total, but nothing here computes it. If Rn11 is 100 and Rn12
            // is 20, Rn20 still holds whatever was last assigned to it.
            get => (decimal?)GetValue(nameof(Rn20));
            set => SetValue(value, nameof(Rn20));
        }
        ///<summary>
        /// 保留字段(一般结算：住院号)
        ///</summary>
        [JsonProperty]
        public string Rc11
        {
            // Rc11 to Rc18 hold the general-settlement text items named in their summaries, such
            // as the admission number and department. Each is a separate string key with no format
            // check.
            get => base.GetString(nameof(Rc11));
            set => SetValue(value, nameof(Rc11));
        }
        ///<summary>
        /// 保留字段(一般结算类：医生签名)
        ///</summary>
        [JsonProperty]
        public string Rc12
        {
            get => base.GetString(nameof(Rc12));
            set => SetValue(value, nameof(Rc12));
        }
        ///<summary>
        /// 保留字段(一般结算类：所在科室)
        ///</summary>
        [JsonProperty]
        public string Rc13
        {
            get => base.GetString(nameof(Rc13));
            set => SetValue(value, nameof(Rc13));
        }
        ///<summary>
        /// 保留字段(一般结算类：地区)
        ///</summary>
        [JsonProperty]
        public string Rc14
        {
            get => base.GetString(nameof(Rc14));
            set => SetValue(value, nameof(Rc14));
        }
        ///<summary>
        /// 保留字段(一般结算类：企业行业性质)
        ///</summary>
        [JsonProperty]
        public string Rc15
        {
            get => base.GetString(nameof(Rc15));
            set => SetValue(value, nameof(Rc15));
        }
        ///<summary>
        /// 保留字段(一般结算类：医保主键)
        ///</summary>
        [JsonProperty]
        public string Rc16
        {
            get => base.GetString(nameof(Rc16));
            set => SetValue(value, nameof(Rc16));
        }
        ///<summary>
        /// 保留字段(一般结算类：打印序号)
        ///</summary>
        [JsonProperty]
        public string Rc17
        {
            get => base.GetString(nameof(Rc17));
            set => SetValue(value, nameof(Rc17));
        }
        ///<summary>
        /// 保留字段(一般结算类：存储位置)
        ///</summary>
        [JsonProperty]
        public string Rc18
        {
            get => base.GetString(nameof(Rc18));
            set => SetValue(value, nameof(Rc18));
        }
        ///<summary>
        /// 保留字段(医院1HA1.0结算取消保存1H返回信息串字段)
        ///</summary>
        [JsonProperty]
        public string Rc19
        {
            // Rc19 keeps a returned information string from the settlement-cancel save step
            // exactly as assigned. The model does not parse or split it, so readers must handle
            // its layout themselves.
            get => base.GetString(nameof(Rc19));
            set => SetValue(value, nameof(Rc19));
        }
        ///<summary>
        /// 保留字段
        ///</summary>
        [JsonProperty]
        public string Rc20
        {
            // Rc20 is the last spare string slot. As with Rc1 to Rc10, its use is decided entirely
            // by the callers that read and write the record.
            get => base.GetString(nameof(Rc20));
            set => SetValue(value, nameof(Rc20));
        }
    }
}
