namespace RenneZa.ThirdParty.Interface.MedicalCommunity
{
    /// <summary>
    /// Business codes sent to the platform for each kind of data.
    /// </summary>
    public class WnBuzCode
    {
        /// <summary>
        /// By language rules MZ is 0 and ZY is 1.
        /// </summary>
        public enum BuzTpe
        {
            MZ, ZY
        }

        public static readonly string CODE_LOGIN = "PA_LOGIN";//登录
        public static readonly string CODE_JBXX = "PA_JBXX";//基本信息
        public static readonly string CODE_JCXX = "PA_JCXX";//检查信息
        public static readonly string CODE_JYXX = "PA_JYXX";//检验信息
        public static readonly string CODE_ZDXX = "PA_ZDXX";//诊断信息
        public static readonly string CODE_CFXX = "PA_CFXX";//处方信息
        public static readonly string CODE_ZY_RYDJ = "PA_ZY_RYDJ";//入院信息

        /// <summary>
        /// Inpatient codes repeat the outpatient set with the PA_ZY_ prefix.
        /// </summary>
        public static readonly string CODE_LOGIN_ZY = "PA_ZY_LOGIN";//入院登记登录
        public static readonly string CODE_JBXX_ZY = "PA_ZY_JBXX";//住院基本信息
        public static readonly string CODE_JCXX_ZY = "PA_ZY_JCXX";//住院检查信息
        public static readonly string CODE_JYXX_ZY = "PA_ZY_JYXX";//住院检验信息
        public static readonly string CODE_ZDXX_ZY = "PA_ZY_ZDXX";//住院诊断信息
        public static readonly string CODE_CFXX_ZY = "PA_ZY_CFXX";//住院处方信息

        /// <summary>
        /// Sign-out has one code for both outpatient and inpatient.
        /// </summary>
        public static readonly string CODE_LOGOUT = "PA_LOGOUT";//签出

    }
}

namespace RenneZa.ThirdParty.Interface.MedicalCommunity
{
    /// <summary>The STATUS values of the medical-community service's replies (CHSS).</summary>
    public static class WebApiStatus
    {
        /// <summary>The failure status, "-1", which the plug's other calls check by value.</summary>
        public const string ERROR = "-1";
    }
}

namespace RenneZa.ThirdParty.Interface.MedicalCommunity
{
    /// <summary>The medical-community platforms system parameter 100327 names (its second field).</summary>
    public static class MCConstant
    {
        public const string MC_CODE_SD = "SD";
    }

    /// <summary>The AI audit service's paths, under its address (system parameter 100355).</summary>
    public static class HisServices
    {
        public const string POST_PRESCRIPTION = "postPrescription";
    }
}
