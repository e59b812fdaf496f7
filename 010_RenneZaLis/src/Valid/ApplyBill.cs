using System;
using RenneZa.Common.Asserts;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Models.Valid;
using RenneZa.Common.Model;
using RenneZa.Common.Utilities;
using RenneZa.Common.Util;

namespace RenneZa.Lis.Valid
{
    public class ApplyBill : DbApplyBill
    {
        public DateTime PatientApplyDate
        {
            get
            {
                return GetDateTime("PatientApplyDate");
            }
            set
            {
                SetValue(value, "PatientApplyDate");
                // Setting the date also rewrites the base ApplyDate as a yyyyMMdd string, so the
                // two agree only when set through here.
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
                SetValue(value, "PatientAge");

                // Blank input passes and leaves Age unchanged. Non-integer input sets the format
                // error. Otherwise the trimmed number is copied into Age, e.g. " 42 " gives 42.
                base.Validate(new Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        return null;
                    }

                    int testSource;
                    if (!int.TryParse(value.Trim(), out testSource))
                    {
                        return "年龄格式不正确。";
                    }
                   
                    this.Age = testSource;

                    return null;
                } }, "PatientAge");
            }
        }

        /// <summary>
        /// Stops at the first failed check, so at most one error is set per call; base validation
        /// runs only after all of these pass.
        /// </summary>
        public override bool Validate()
        {
            // 增加对临床科室，申请医生，检验方法的校验。
            if (string.IsNullOrEmpty(this.TestSource))
            {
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
            // Zero counts as not filled in, so an age of 0 is rejected.
            if (this.Age == 0)
            {
                SetError("PatientAge", new string[] { "年龄未填写！" });
                return false;
            }
            if (string.IsNullOrEmpty(this.AgeUnit))
            {
                SetError("AgeUnit", new string[] { "没有选择年龄单位！" });
                return false;
            }
            // AgeUnit must parse as an integer from 1 to 3.
            var iUnit = int.Parse(this.AgeUnit);
            if (iUnit < 1 || iUnit > 3)
            {
                SetError("AgeUnit", new string[] { "年龄单位不正确！" });
                return false;
            }
            return base.Validate();

        }
    }
}
