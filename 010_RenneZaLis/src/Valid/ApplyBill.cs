/*
 * Extends the DbApplyBill record with request fields kept in the inherited key-value store, and
 * adds validation for the apply form. Setting PatientApplyDate also fills the base ApplyDate
 * string, and setting PatientAge parses the text into the numeric Age that Validate later tests.
 * Validate runs a fixed chain of required-field checks, records one error and stops at the first
 * failure, and defers to the base validation only when every check passes. Enum-typed properties
 * fall back to the enum's default value when nothing, or a value of another type, is stored under
 * their key.
 */
using System;
using RenneZa.Lis.Models.Db;
using RenneZa.Common.Model;
using RenneZa.Common.Util;

namespace RenneZa.Lis.Valid
{
    public class ApplyBill : DbApplyBill
    {
        /// <summary>
        /// Held as a DateTime under its own key, next to the base string ApplyDate.
        /// </summary>
        public DateTime PatientApplyDate
        {
            get
            {
                // The getter reads only the "PatientApplyDate" key; the base ApplyDate is written
                // from here but never read back.
                return GetDateTime("PatientApplyDate");
            }
            set
            {
                SetValue(value, "PatientApplyDate");
                // Keeps the base ApplyDate string in step, formatted with the yyyyMMdd pattern.
                // The copy is made only in this setter, so code that assigns ApplyDate directly
                // leaves PatientApplyDate as it was.
                base.ApplyDate = DateTimeUtil.DateFormatString(value, "yyyyMMdd");
            }
        }
        /// <summary>
        /// 病人年龄
        /// </summary>
        [Validate]
        public string PatientAge
        {
            get
            {
                return GetString("PatientAge");
            }
            set
            {
                // The raw text is stored before the check is registered, so it is kept whatever
                // the check's outcome.
                SetValue(value, "PatientAge");

                // Passes a single check to the base Validate overload under the PatientAge key;
                // when run, the check returns null for success or a message for failure.
                base.Validate(new Func<string>[] { () =>
                {
                    // Blank or whitespace-only text is accepted and leaves Age unchanged, so a
                    // required age is enforced only by the Age == 0 test in Validate.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        return null;
                    }

                    int testSource;
                    // Surrounding spaces are trimmed before parsing: " 35 " gives 35, while "35y"
                    // or "3.5" fails, returns the message and leaves Age untouched.
                    if (!int.TryParse(value.Trim(), out testSource))
                    {
                        return "年龄格式不正确。";
                    }
                   
                    // Only a successfully parsed value reaches Age; a signed value such as "-1"
                    // also parses and is kept.
                    this.Age = testSource;

                    return null;
                } }, "PatientAge");
            }
        }

        /// <summary>
        /// Each check returns false at its first failure, so at most one error is recorded per call
        /// and later fields are not examined. base.Validate runs only after every check here
        /// passes. For the string fields, "empty" means null or "", so whitespace-only text counts
        /// as filled.
        /// </summary>
        public override bool Validate()
        {
            // 增加对临床科室，申请医生，检验方法的校验。
            if (string.IsNullOrEmpty(this.TestSource))
            {
                // The errors for TestSource, ApplyDept, ApplyDoctor and HospitalEquipId are all
                // recorded under the "TestSource" key.
                SetError("TestSource", new string[] { "没有填写暂停检验的原因！" });
                return false;
            }
            if (string.IsNullOrEmpty(this.ApplyDept))
            {
                SetError("TestSource", new string[] { "没有填写临床科室！" });
                return false;
            }
            if (string.IsNullOrEmpty(this.ApplyDoctor))
            {
                SetError("TestSource", new string[] { "没有填写申请医师！" });
                return false;
            }
            if (string.IsNullOrEmpty(this.HospitalEquipId))
            {
                SetError("TestSource", new string[] { "（结果回传的）检验方法未知！" });
                return false;
            }
            // Age is filled by the PatientAge setter, so 0 covers both an age never entered and an
            // entered "0".
            if (this.Age == 0)
            {
                SetError("PatientAge", new string[] { "年龄未填写！" });
                return false;
            }
            // This check runs before the numeric check below, so a missing unit and an invalid
            // unit produce different messages.
            if (string.IsNullOrEmpty(this.AgeUnit))
            {
                SetError("AgeUnit", new string[] { "没有选择年龄单位！" });
                return false;
            }
            int iUnit;
            // AgeUnit must be the text of an integer from 1 to 3: "2" passes, while "0", "4" or
            // "d" fail. The short-circuit means the range is tested only after a successful parse.
            if (!int.TryParse(this.AgeUnit, out iUnit) || iUnit < 1 || iUnit > 3)
            {
                SetError("AgeUnit", new string[] { "年龄单位不正确！" });
                return false;
            }
            // The outcome now depends only on the base DbApplyBill rules.
            return base.Validate();

        }

        /// <summary>
        /// 申请单号（HIS 的申请/就诊号）
        /// </summary>
        public string ApplyNo { get => GetString("ApplyNo"); set => SetValue(value, "ApplyNo"); }

        /// <summary>
        /// 标本号
        /// </summary>
        public string No { get => GetString("No"); set => SetValue(value, "No"); }

        /// <summary>
        /// 申请单流水号
        /// </summary>
        public string ApplySerial { get => GetString("ApplySerial"); set => SetValue(value, "ApplySerial"); }

        /// <summary>
        /// HIS 申请单编码
        /// </summary>
        public string HisApplyCode { get => GetString("HisApplyCode"); set => SetValue(value, "HisApplyCode"); }

        /// <summary>
        /// 挂号编码
        /// </summary>
        public string RegCode { get => GetString("RegCode"); set => SetValue(value, "RegCode"); }

        /// <summary>
        /// 挂号 Id
        /// </summary>
        public string RegId { get => GetString("RegId"); set => SetValue(value, "RegId"); }

        /// <summary>
        /// 预约序号
        /// </summary>
        public string PreId { get => GetString("PreId"); set => SetValue(value, "PreId"); }

        /// <summary>
        /// 收费名称
        /// </summary>
        public string ApplyName { get => GetString("ApplyName"); set => SetValue(value, "ApplyName"); }

        /// <summary>
        /// 采样人
        /// </summary>
        public string ApplyUser { get => GetString("ApplyUser"); set => SetValue(value, "ApplyUser"); }

        /// <summary>
        /// 报告审核人
        /// </summary>
        public string AuditUser { get => GetString("AuditUser"); set => SetValue(value, "AuditUser"); }

        /// <summary>
        /// 录入时间
        /// </summary>
        public string InputDate { get => GetString("InputDate"); set => SetValue(value, "InputDate"); }

        /// <summary>
        /// 修改（审核）时间
        /// </summary>
        public DateTime ModifyTime { get => GetDateTime("ModifyTime"); set => SetValue(value, "ModifyTime"); }

        /// <summary>
        /// 体检申请单间隔时间
        /// </summary>
        public string AckTime { get => GetString("AckTime"); set => SetValue(value, "AckTime"); }

        /// <summary>
        /// 体检批次号
        /// </summary>
        public string ReportDeadline { get => GetString("ReportDeadline"); set => SetValue(value, "ReportDeadline"); }

        /// <summary>
        /// 病理标记
        /// </summary>
        public string PathologyTag { get => GetString("PathologyTag"); set => SetValue(value, "PathologyTag"); }

        /// <summary>
        /// 收费模板标记
        /// </summary>
        public string Item6 { get => GetString("Item6"); set => SetValue(value, "Item6"); }

        /// <summary>
        /// 体检自动分管标识
        /// </summary>
        public string GroupApplyTag { get => GetString("GroupApplyTag"); set => SetValue(value, "GroupApplyTag"); }

        /// <summary>
        /// 申请单类型
        /// </summary>
        public string SourceType { get => GetString("SourceType"); set => SetValue(value, "SourceType"); }

        /// <summary>
        /// 申请来源（收费代码与医嘱唯一编号）
        /// </summary>
        public ApplyBillSource Source { get => (ApplyBillSource)GetValue("Source"); set => SetValue(value, "Source"); }

        /// <summary>
        /// HIS 网络项目
        /// </summary>
        public string HisWebProject { get => GetString("HisWebProject"); set => SetValue(value, "HisWebProject"); }

        /// <summary>
        /// 病人类型
        /// </summary>
        public string ClientType { get => GetString("ClientType"); set => SetValue(value, "ClientType"); }

        /// <summary>
        /// 就诊卡号
        /// </summary>
        public string ApplyPatientCardId { get => GetString("ApplyPatientCardId"); set => SetValue(value, "ApplyPatientCardId"); }

        /// <summary>
        /// 就诊卡类型
        /// </summary>
        public string ApplyPatientCardType { get => GetString("ApplyPatientCardType"); set => SetValue(value, "ApplyPatientCardType"); }

        /// <summary>
        /// 医保信息
        /// </summary>
        public string YiBaoInfo { get => GetString("YiBaoInfo"); set => SetValue(value, "YiBaoInfo"); }

        /// <summary>
        /// 接收/审核状态
        /// </summary>
        public int ApplyStatus { get => GetInt("ApplyStatus"); set => SetValue(value, "ApplyStatus"); }

        /// <summary>
        /// 申请单梯次（新开/完成）
        /// </summary>
        public ApplyFormEnd ApplyFormEnd { get => GetValue("ApplyFormEnd") is ApplyFormEnd vApplyFormEnd ? vApplyFormEnd : default(ApplyFormEnd); set => SetValue(value, "ApplyFormEnd"); }

        /// <summary>
        /// 申请单病人来源形式
        /// </summary>
        public ApplyPatientForm ApplyPatientForm { get => GetValue("ApplyPatientForm") is ApplyPatientForm vApplyPatientForm ? vApplyPatientForm : default(ApplyPatientForm); set => SetValue(value, "ApplyPatientForm"); }

        /// <summary>
        /// 流水号形式
        /// </summary>
        public ApplySerialForm ApplySerialForm { get => GetValue("ApplySerialForm") is ApplySerialForm vApplySerialForm ? vApplySerialForm : default(ApplySerialForm); set => SetValue(value, "ApplySerialForm"); }

        /// <summary>
        /// 计算结果项目
        /// </summary>
        public System.Collections.Generic.List<ApplyCalcProject> ApplyCalcProjects { get => (System.Collections.Generic.List<ApplyCalcProject>)GetValue("ApplyCalcProjects"); set => SetValue(value, "ApplyCalcProjects"); }

        /// <summary>
        /// 病人 Id
        /// </summary>
        public string PatientId { get => GetString("PatientId"); set => SetValue(value, "PatientId"); }

        /// <summary>
        /// 病人姓名
        /// </summary>
        public string PatientName { get => GetString("PatientName"); set => SetValue(value, "PatientName"); }

        /// <summary>
        /// 医保卡号
        /// </summary>
        public string MedicalCardNo { get => GetString("MedicalCardNo"); set => SetValue(value, "MedicalCardNo"); }

        /// <summary>
        /// 病人类型（0 自费）
        /// </summary>
        public int PatientType { get => GetInt("PatientType"); set => SetValue(value, "PatientType"); }
    }
}
