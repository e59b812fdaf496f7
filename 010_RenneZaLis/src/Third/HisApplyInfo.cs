/*
 * Holds one pre-application record as a keyed store: each property reads and writes an entry in
 * the DictionaryModel base through typed getters such as GetString or GetInt and SetValue, instead
 * of a backing field, so all values share one collection. Most keys come from MyRichText static
 * members, while the patient id, fee and insurance fields use their own property names as literal
 * keys. JsonProperty attributes map the template fields and the detail list to snake_case JSON
 * names for Newtonsoft. This class does no validation or parsing, so dates and fee amounts stay
 * strings, and two properties given the same key would overwrite each other.
 */
using System.Collections.Generic;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.Lis.Third
{
    /// <summary>
    /// 预申请信息实体
    /// </summary>
    public class HisApplyInfo : DictionaryModel
    {
        /// <summary>
        /// 已经添加到LIS
        /// </summary>
        public bool IsAdded
        {
            // Unlike the template fields below, this flag has no JsonProperty attribute. How a
            // missing or non-boolean entry reads back is decided by GetBool in the base class.
            get { return GetBool(MyRichText.StaticStr725); }

            // The setter must use the same key as the getter; if only one of them is changed,
            // values written here no longer show up on reads.
            set { SetValue(value, MyRichText.StaticStr725); }
        }

        #region 基本模板字段

        /// <summary>
        /// 申请单号
        /// </summary>
        [JsonProperty("apply_id")]
        public string ApplyCode
        {
            // The JSON name "apply_id" differs from the property name ApplyCode, so renaming the
            // property leaves the JSON format unchanged, but editing the attribute changes it.
            get { return GetString(MyRichText.StaticStr726); }
            set { SetValue(value, MyRichText.StaticStr726); }
        }

        /// <summary>
        /// 申请单类型
        /// </summary>
        [JsonProperty("type")]
        public int ApplyType
        {
            // The application type is read through GetInt, so what a stored non-integer value
            // returns depends on the base class, not on this property.
            get { return GetInt(MyRichText.StaticStr727); }
            set { SetValue(value, MyRichText.StaticStr727); }
        }

        /// <summary>
        /// 病人姓名
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            get { return GetString(MyRichText.StaticStr728); }
            set { SetValue(value, MyRichText.StaticStr728); }
        }

        /// <summary>
        /// 病人性别
        /// </summary>
        [JsonProperty("sex")]
        public string Sex
        {
            get { return GetString(MyRichText.StaticStr729); }
            set { SetValue(value, MyRichText.StaticStr729); }
        }

        /// <summary>
        /// 病人年龄
        /// </summary>
        [JsonProperty("age")]
        public int Age
        {
            // Age holds only the number; its unit is stored separately in AgeUnit, so the two must
            // be read together to interpret an age.
            get { return GetInt(MyRichText.StaticStr730); }
            set { SetValue(value, MyRichText.StaticStr730); }
        }

        /// <summary>
        /// 年龄单位
        /// </summary>
        [JsonProperty("age_unit")]
        public string AgeUnit
        {
            get { return GetString(MyRichText.StaticStr731); }
            set { SetValue(value, MyRichText.StaticStr731); }
        }

        /// <summary>
        /// 身份证号
        /// </summary>
        [JsonProperty("id_no")]
        public string CardNo
        {
            // CardNo is bound to "id_no" and Code below to "code", so the C# names do not match
            // the JSON names for these fields.
            get { return GetString(MyRichText.StaticStr732); }
            set { SetValue(value, MyRichText.StaticStr732); }
        }

        /// <summary>
        /// 病人ID
        /// </summary>
        [JsonProperty("code")]
        public string Code
        {
            get { return GetString(MyRichText.StaticStr733); }
            set { SetValue(value, MyRichText.StaticStr733); }
        }

        /// <summary>
        /// 家庭地址
        /// </summary>
        [JsonProperty("address")]
        public string Address
        {
            get { return GetString(MyRichText.StaticStr734); }
            set { SetValue(value, MyRichText.StaticStr734); }
        }

        /// <summary>
        /// 采样时间
        /// </summary>
        [JsonProperty("sampling_date")]
        public string SamplingDate
        {
            // The sampling time is kept as a string with no parsing here, so its format is
            // whatever the sender or caller supplied; ApplyDate below works the same way.
            get { return GetString(MyRichText.StaticStr735); }
            set { SetValue(value, MyRichText.StaticStr735); }
        }


        /// <summary>
        /// 诊断
        /// </summary>
        [JsonProperty("diag")]
        public string Diag
        {
            get { return GetString(MyRichText.StaticStr736); }
            set { SetValue(value, MyRichText.StaticStr736); }
        }

        /// <summary>
        /// 床号
        /// </summary>
        [JsonProperty("bed_no")]
        public string BedNumber
        {
            // The bed number is a string rather than a number, so any leading zeros or letters are
            // kept as given.
            get { return GetString(MyRichText.StaticStr737); }
            set { SetValue(value, MyRichText.StaticStr737); }
        }

        /// <summary>
        /// 科室ID
        /// </summary>
        [JsonProperty("dept_id")]
        public string DeptId
        {
            get { return GetString(MyRichText.StaticStr738); }
            set { SetValue(value, MyRichText.StaticStr738); }
        }

        /// <summary>
        /// 科室名称
        /// </summary>
        [JsonProperty("dept_name")]
        public string DeptName
        {
            get { return GetString(MyRichText.StaticStr739); }
            set { SetValue(value, MyRichText.StaticStr739); }
        }

        /// <summary>
        /// 医生ID
        /// </summary>
        [JsonProperty("doctor_id")]
        public string DoctorId
        {
            get { return GetString(MyRichText.StaticStr740); }
            set { SetValue(value, MyRichText.StaticStr740); }
        }

        /// <summary>
        /// 医生名称
        /// </summary>
        [JsonProperty("doctor_name")]
        public string DoctorName
        {
            get { return GetString(MyRichText.StaticStr741); }
            set { SetValue(value, MyRichText.StaticStr741); }
        }

        /// <summary>
        /// 申请日期
        /// </summary>
        [JsonProperty("apply_date")]
        public string ApplyDate
        {
            get { return GetString(MyRichText.StaticStr742); }
            set { SetValue(value, MyRichText.StaticStr742); }
        }

        #endregion

        /// <summary>
        /// 详细申请项目列表
        /// </summary>
        [JsonProperty("apply_detail")]
        public List<ApplyDetail> ApplyDetail
        {
            // The entry is cast directly to List<ApplyDetail>. A null entry passes through the
            // cast as null, but a stored object of any other type throws InvalidCastException when
            // this getter runs.
            get { return (List<ApplyDetail>) GetValue(MyRichText.StaticStr743); }
            // Whatever is written under this key is what the getter casts. Writing a different
            // type here breaks every later read of ApplyDetail.
            set { SetValue(value, MyRichText.StaticStr743); }
        }

        /// <summary>
        /// 病人 Id
        /// </summary>
        public System.Guid? PatientId { get => (System.Guid?)GetValue("PatientId"); set => SetValue(value, "PatientId"); }

        /// <summary>
        /// 检验费用合计
        /// </summary>
        public string LisFee { get => GetString("LisFee"); set => SetValue(value, "LisFee"); }

        /// <summary>
        /// 统筹支付金额
        /// </summary>
        public string MedicalFeeClac { get => GetString("MedicalFeeClac"); set => SetValue(value, "MedicalFeeClac"); }

        /// <summary>
        /// 个人账户支付金额
        /// </summary>
        public string PerAccFeeClac { get => GetString("PerAccFeeClac"); set => SetValue(value, "PerAccFeeClac"); }

        /// <summary>
        /// 自付金额
        /// </summary>
        public string SelfFeeClac { get => GetString("SelfFeeClac"); set => SetValue(value, "SelfFeeClac"); }

        /// <summary>
        /// 自付比例
        /// </summary>
        public string SelfFeeRatio { get => GetString("SelfFeeRatio"); set => SetValue(value, "SelfFeeRatio"); }

        /// <summary>
        /// 统筹比例
        /// </summary>
        public string MedicalFeeRatio { get => GetString("MedicalFeeRatio"); set => SetValue(value, "MedicalFeeRatio"); }

        /// <summary>
        /// 参保人姓名
        /// </summary>
        public string PersonnelName { get => GetString("PersonnelName"); set => SetValue(value, "PersonnelName"); }

        /// <summary>
        /// 医保登记返回信息
        /// </summary>
        public string ApplyInfoJson { get => GetString("ApplyInfoJson"); set => SetValue(value, "ApplyInfoJson"); }
    }
}
