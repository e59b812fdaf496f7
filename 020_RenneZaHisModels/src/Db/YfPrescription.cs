/*
 * Represents one pharmacy prescription header as a typed view over the DictionaryModel key store,
 * with each property mapped to one snake_case key and exposed to Newtonsoft.Json. The strings and
 * the pharmacy id go through the base class's typed getters. The optional numbers and the
 * settlement date read the raw stored object with GetValue and cast it to a nullable type. That
 * cast is an unboxing, so those keys must hold either null or a boxed value of exactly the
 * declared type. OperateDate, the one date property, uses JavaDateTimeConvert for JSON.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 药房处方表
    /// </summary>
    public class YfPrescription : DictionaryModel
    {
        /// <summary>
        ///处方号
        /// </summary>
        [JsonProperty]
        public string PrescriptNo
        {
            get { return GetString("prescript_no"); }
            set { SetValue(value, "prescript_no"); }
        }

        /// <summary>
        ///配药人签名
        /// </summary>
        [JsonProperty]
        public string ReceiptSign
        {
            get { return GetString("receipt_sign"); }
            set { SetValue(value, "receipt_sign"); }
        }

        /// <summary>
        ///发药签名
        /// </summary>
        [JsonProperty]
        public string FaDrugSign
        {
            get { return GetString("fa_drug_sign"); }
            set { SetValue(value, "fa_drug_sign"); }
        }
        /// <summary>
        ///结账时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateDate
        {
            // Casting the raw object to DateTime? lets a stored null come back as null instead of
            // a default date; a stored string or any other non-DateTime object makes this getter
            // throw InvalidCastException.
            get { return (DateTime?)GetValue("operate_date"); }
            set { SetValue(value, "operate_date"); }
        }

        /// <summary>
        ///药房id
        /// </summary>
        [JsonProperty]
        public long PharmacyId
        {
            // PharmacyId uses GetLong, so it is non-nullable, unlike the department and doctor ids
            // below, which may be null.
            get { return GetLong("pharmacy_id"); }
            set { SetValue(value, "pharmacy_id"); }
        }

        /// <summary>
        ///医疗机构
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospital_code"); }
            set { SetValue(value, "hospital_code"); }
        }

        /// <summary>
        ///划价签名
        /// </summary>
        [JsonProperty]
        public string HuaPriceSign
        {
            get { return GetString("hua_price_sign"); }
            set { SetValue(value, "hua_price_sign"); }
        }

        /// <summary>
        ///中药剂数
        /// </summary>
        [JsonProperty]
        public Int32? ZySign
        {
            // Unboxing to Int32? succeeds only for null or a boxed int: if the store held a boxed
            // long 3, this getter would throw InvalidCastException instead of returning 3.
            get { return (Int32?)GetValue("zy_sign"); }
            set { SetValue(value, "zy_sign"); }
        }

        /// <summary>
        ///中药付数
        /// </summary>
        [JsonProperty]
        public Int32? FuShu
        {
            // Follows the same unboxing rule as ZySign; the two counts sit under separate keys,
            // and neither is derived from the other.
            get { return (Int32?)GetValue("fu_shu"); }
            set { SetValue(value, "fu_shu"); }
        }

        /// <summary>
        ///患者姓名
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return GetString("name"); }
            set { SetValue(value, "name"); }
        }

        /// <summary>
        ///患者性别
        /// </summary>
        [JsonProperty]
        public string Sex
        {
            get { return GetString("sex"); }
            set { SetValue(value, "sex"); }
        }

        /// <summary>
        ///患者年龄
        /// </summary>
        [JsonProperty]
        public string Age
        {
            // Age is kept as a string, so no numeric range is enforced on it.
            get { return GetString("age"); }
            set { SetValue(value, "age"); }
        }

        /// <summary>
        ///开单科室id
        /// </summary>
        [JsonProperty]
        public Int32? BillingDeptId
        {
            // These department and person ids are Int32?, while PharmacyId is long, so a value
            // placed under these keys as a long would fail the cast.
            get { return (Int32?)GetValue("billing_dept_id"); }
            set { SetValue(value, "billing_dept_id"); }
        }

        /// <summary>
        ///开单人员id
        /// </summary>
        [JsonProperty]
        public Int32? BillingDoctorId
        {
            get { return (Int32?)GetValue("billing_doctor_id"); }
            set { SetValue(value, "billing_doctor_id"); }
        }

        /// <summary>
        ///接收科室id
        /// </summary>
        [JsonProperty]
        public Int32? ReceiveDeptId
        {
            get { return (Int32?)GetValue("receive_dept_id"); }
            set { SetValue(value, "receive_dept_id"); }
        }

        /// <summary>
        ///接收人员id
        /// </summary>
        [JsonProperty]
        public Int32? ReceiveDoctorId
        {
            get { return (Int32?)GetValue("receive_doctor_id"); }
            set { SetValue(value, "receive_doctor_id"); }
        }

        /// <summary>
        ///备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString("remark"); }
            set { SetValue(value, "remark"); }
        }

        /// <summary>
        ///门诊号或住院号
        /// </summary>
        [JsonProperty]
        public string RegCode
        {
            get { return GetString("reg_code"); }
            set { SetValue(value, "reg_code"); }
        }

        /// <summary>
        ///开单人姓名
        /// </summary>
        [JsonProperty]
        public string SendName
        {
            get { return GetString("send_name"); }
            set { SetValue(value, "send_name"); }
        }

        /// <summary>
        ///接收人姓名
        /// </summary>
        [JsonProperty]
        public string ReceiveName
        {
            get { return GetString("receive_name"); }
            set { SetValue(value, "receive_name"); }
        }

        /// <summary>
        ///处方类型（1 ：MZ门诊处方，ZY：住院处方）
        /// </summary>
        [JsonProperty]
        public Int32? MedicalType
        {
            // Read by unboxing to Int32?, so the type code must be put in the store as an int or
            // null, not as text.
            get { return (Int32?)GetValue("medical_type"); }
            set { SetValue(value, "medical_type"); }
        }

        /// <summary>
        ///金额
        /// </summary>
        [JsonProperty]
        public decimal? Money
        {
            // The decimal? cast needs a boxed decimal: a boxed double such as 12.5 would throw, so
            // amounts must be written as decimal, for example 12.5m.
            get { return (decimal?)GetValue("money"); }
            set { SetValue(value, "money"); }
        }

        /// <summary>
        ///拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            // Read through GetString like the other text properties, so no cast applies here.
            get { return GetString("py_code"); }
            set { SetValue(value, "py_code"); }
        }

        /// <summary>
        ///药品编号
        /// </summary>
        [JsonProperty]
        public string Code
        {
            // Uses the key "code", the same key name as the drug number in the stock maintenance
            // record.
            get { return GetString("code"); }
            set { SetValue(value, "code"); }
        }

        /// <summary>
        ///病种名称
        /// </summary>
        [JsonProperty]
        public string DiseaseName
        {
            get { return GetString("disease_name"); }
            set { SetValue(value, "disease_name"); }
        }

        /// <summary>
        ///病种编码
        /// </summary>
        [JsonProperty]
        public string DiseaseCode
        {
            // DiseaseCode and DiseaseName are separate keys, so setting one does not update the
            // other.
            get { return GetString("disease_code"); }
            set { SetValue(value, "disease_code"); }
        }

    }
}
