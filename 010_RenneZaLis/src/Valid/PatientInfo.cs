/*
 * Extends the database patient record with interface-facing patient fields and a validation pass
 * that rejects a record with no source, name or sex. Each added property is a thin wrapper over
 * the base class's keyed value store: it reads through GetString, GetInt or GetValue and writes
 * through SetValue, using its own name as the key. SelectedValue is the only one that uses a
 * different key, Item26. Validate runs its own checks first and stops at the first failure, so the
 * base checks only run once all three fields pass.
 */
using RenneZa.Lis.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Lis.Valid
{
    public class PatientInfo : DbPatientInfo
    {
        /// <summary>
        /// 性别数据列表选定项
        /// </summary>
        public string SelectedValue
        {
            // SelectedValue shares the Item26 slot of the keyed store, so any other code that
            // reads or writes Item26 sees the same value.
            get { return GetString("Item26"); }
            set { SetValue(value, "Item26"); }
        }

        /// <summary>
        /// The checks run in a fixed order: source, then name, then sex. Each failure records one
        /// error against the named field and returns false without calling base.Validate, so no
        /// base errors are reported while a local check fails.
        /// </summary>
        public override bool Validate()
        {
            if (string.IsNullOrEmpty(PatientSource))
            {
                SetError(nameof(PatientSource), "patientsource");
                return false;
            }

            // 检查姓名
            if (string.IsNullOrEmpty(PatientName))
            {
                // A name that is null or empty fails. A name made only of spaces passes this
                // check, because IsNullOrEmpty is used rather than IsNullOrWhiteSpace.
                SetError(nameof(PatientName), "姓名不能为空");
                return false;
            }

            // 检查性别
            if (Sex == 0)
            {
                // A Sex value of 0 counts as not chosen. Any non-zero value passes this check.
                SetError(nameof(Sex), "性别不能为空");
                return false;
            }

            // This line is reached only when source, name and sex are all set. The overall result
            // is then whatever the base validation decides.
            return base.Validate();
        }

        /// <summary>
        /// 年龄
        /// </summary>
        public int Age { get => GetInt("Age"); set => SetValue(value, "Age"); }

        /// <summary>
        /// 出生日期
        /// </summary>
        public string Birthday { get => GetString("Birthday"); set => SetValue(value, "Birthday"); }

        /// <summary>
        /// 出生日期（接口病人信息）
        /// </summary>
        public string PatientBirthDay { get => GetString("PatientBirthDay"); set => SetValue(value, "PatientBirthDay"); }

        /// <summary>
        /// 年龄（接口病人信息，含单位）
        /// </summary>
        public string PatientAge { get => GetString("PatientAge"); set => SetValue(value, "PatientAge"); }

        /// <summary>
        /// 性别（接口病人信息）
        /// </summary>
        public string PatientSex { get => GetString("PatientSex"); set => SetValue(value, "PatientSex"); }

        /// <summary>
        /// 病人类型：0 自费，1 医保，2 商保
        /// </summary>
        public int PatientType { get => GetInt("PatientType"); set => SetValue(value, "PatientType"); }

        /// <summary>
        /// 业务类型（门诊/住院）
        /// </summary>
        public string BizType { get => GetString("BizType"); set => SetValue(value, "BizType"); }

        /// <summary>
        /// 住院号
        /// </summary>
        public string InHosId { get => GetString("InHosId"); set => SetValue(value, "InHosId"); }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string IdNo { get => GetString("IdNo"); set => SetValue(value, "IdNo"); }

        /// <summary>
        /// 市级卡号
        /// </summary>
        public string SjCardNo { get => GetString("SjCardNo"); set => SetValue(value, "SjCardNo"); }

        /// <summary>
        /// 就诊 Id
        /// </summary>
        public string Vid { get => GetString("Vid"); set => SetValue(value, "Vid"); }

        /// <summary>
        /// 医保卡号（0 为无）
        /// </summary>
        public string YbCardNo { get => GetString("YbCardNo"); set => SetValue(value, "YbCardNo"); }

        /// <summary>
        /// 医保卡标记
        /// </summary>
        public string Ybka { get => GetString("Ybka"); set => SetValue(value, "Ybka"); }

        /// <summary>
        /// 照片
        /// </summary>
        public byte[] Photo { get => (byte[])GetValue("Photo"); set => SetValue(value, "Photo"); }

        /// <summary>
        /// 照片路径
        /// </summary>
        public string PhotoPath { get => GetString("PhotoPath"); set => SetValue(value, "PhotoPath"); }

        /// <summary>
        /// 申请单号
        /// </summary>
        public string ApplyCode { get => GetString("ApplyCode"); set => SetValue(value, "ApplyCode"); }

        /// <summary>
        /// 医保卡号
        /// </summary>
        public string MedicalCardNo { get => GetString("MedicalCardNo"); set => SetValue(value, "MedicalCardNo"); }

        /// <summary>
        /// 就诊号
        /// </summary>
        public string VisitNo { get => GetString("VisitNo"); set => SetValue(value, "VisitNo"); }

        /// <summary>
        /// 病人申请 Id
        /// </summary>
        public string PatientApplyId { get => GetString("PatientApplyId"); set => SetValue(value, "PatientApplyId"); }
    }
}
