using System;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanDengJiFragmentVM
    {
        /// <summary>
        /// The name check of the admission form ("请输入真实名字"): a name must be entered.
        /// </summary>
        private static bool IsRightPatientName(string name)
        {
            return !string.IsNullOrWhiteSpace(name);
        }

        /// <summary>
        /// The age check of the admission form ("年龄必须对应出生日期"): without a birthday any age passes; with one the
        /// age must be the whole years from the birthday to the admission time (now when none is set), 0 when none.
        /// </summary>
        private bool IsPatientAgeRight(int age)
        {
            if (BirthDay == null) return true;
            var thisDt = RuYuanDateTime ?? DateTime.Now;
            var birthDate = BirthDay.GetValueOrDefault();
            int years = thisDt.Year - birthDate.Year;
            if (thisDt.Month < birthDate.Month || (thisDt.Month == birthDate.Month && thisDt.Day < birthDate.Day)) years--;
            return age == Math.Max(years, 0);
        }
    }

    internal static class PatientCostTypeExtensions
    {
        /// <summary>
        /// A patient cost type is self-pay when it is not an insurance type.
        /// </summary>
        public static bool IsZiFei(this int patientCostType)
        {
            return !YBCommUtil.IsYbPatient(patientCostType);
        }
    }
}
