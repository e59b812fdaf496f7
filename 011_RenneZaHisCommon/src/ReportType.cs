namespace RenneZa.His.Common
{
    /// <summary>
    /// 模块报表编码（HisModule.HisReport 按模块取对应的报表模板）
    /// </summary>
    public static class ReportType
    {
        /// <summary>处方：中成药 S1 / S2 格式，_V1 为非 A5 纸张</summary>
        public static readonly string _PRINT_MODULE_CF_ZCF_S1 = "PRINT_MODULE_CF_ZCF_S1";
        public static readonly string _PRINT_MODULE_CF_ZCF_S1_V1 = "PRINT_MODULE_CF_ZCF_S1_V1";
        public static readonly string _PRINT_MODULE_CF_ZCF_S2 = "PRINT_MODULE_CF_ZCF_S2";
        public static readonly string _PRINT_MODULE_CF_ZCF_S2_V1 = "PRINT_MODULE_CF_ZCF_S2_V1";
        /// <summary>处方：中药 S1 / S2 格式，_V1 为非 A5 纸张</summary>
        public static readonly string _PRINT_MODULE_CF_ZY_S1 = "PRINT_MODULE_CF_ZY_S1";
        public static readonly string _PRINT_MODULE_CF_ZY_S1_V1 = "PRINT_MODULE_CF_ZY_S1_V1";
        public static readonly string _PRINT_MODULE_CF_ZY_S2 = "PRINT_MODULE_CF_ZY_S2";
        public static readonly string _PRINT_MODULE_CF_ZY_S2_V1 = "PRINT_MODULE_CF_ZY_S2_V1";
    }
}
