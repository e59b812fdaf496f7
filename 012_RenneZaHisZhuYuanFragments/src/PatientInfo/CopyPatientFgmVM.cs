/*
 * View model for a copy dialog that holds the source registration, the new admission time and
 * several copy options, each kept in the base class's keyed GetValue/SetValue store. The
 * constructor sets the defaults, and Init then sets two flags from a hospital system parameter
 * looked up through ModuleId.
 */
namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    using System;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Model;
    using RenneZa.His.Common;
    using RenneZa.His.Models.Db;

    public class CopyPatientFgmVM : ModalViewModel
    {
        public CopyPatientFgmVM()
        {
            Title = "复制住院患者";
            IsUseBed = true;
            IsCopyCase = true;
            IsCopyCaseTmplOnly = true;
            RuYuanDate = DateTime.Now;
        }

        public string OriRegister
        {
            get { return GetString("OriRegister"); }
            set { SetValue(value, "OriRegister"); }
        }

        [Validate]
        public DateTime? RuYuanDate
        {
            get { return (DateTime?)GetValue("RuYuanDate"); }
            set
            {
                SetValue(value, "RuYuanDate");
                // The check runs again on every assignment and passes only when a value is
                // present, so setting RuYuanDate to null fails it at once.
                this.Validate(() => { return value.HasValue; }, "入院时间", "RuYuanDate");
            }
        }

        public bool IsUseBed
        {
            get { return GetBool("IsUseBed"); }
            set { SetValue(value, "IsUseBed"); }
        }

        public bool IsCopyCase
        {
            get { return GetBool("IsCopyCase"); }
            set { SetValue(value, "IsCopyCase"); }
        }

        public bool IsCopyCaseTmplOnly
        {
            get { return GetBool("IsCopyCaseTmplOnly"); }
            set { SetValue(value, "IsCopyCaseTmplOnly"); }
        }

        public bool IsZhuYuanHaoOnlyOnce
        {
            get { return GetBool("IsZhuYuanHaoOnlyOnce"); }
            set { SetValue(value, "IsZhuYuanHaoOnlyOnce"); }
        }

        public bool IsJieZhuan
        {
            get { return GetBool("IsJieZhuan"); }
            set { SetValue(value, "IsJieZhuan"); }
        }

        public void Init()
        {
            // Only the exact string "1" turns the flag on. Any other value, including null, leaves
            // it false.
            IsZhuYuanHaoOnlyOnce = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100035));
            // IsJieZhuan starts out equal to IsZhuYuanHaoOnlyOnce but has its own public setter,
            // so the two can differ afterward.
            IsJieZhuan = IsZhuYuanHaoOnlyOnce;
        }
    }
}
