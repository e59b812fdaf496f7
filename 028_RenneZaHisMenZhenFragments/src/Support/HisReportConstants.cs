namespace RenneZa.His.MenZhen
{
    /// <summary>
    /// Report keys of the outpatient print slips, looked up per module through HisModule.HisReport.
    /// </summary>
    public static class HisReportConstants
    {
        /// <summary>划价单</summary>
        public const string REPORT_YICHANGPHJD = "MzPrintBelvoVanDan";

        /// <summary>划价单(另一版式，SYS_PA_100009 = "D")</summary>
        public const string REPORT_YICHANGPHJD1 = "MzPrintBelvoVanDanD";
    }

    /// <summary>Report keys of the examination request slip.</summary>
    public static class HisReportCodes
    {
        public const string _100001 = "100001";

        public const string _100002 = "100002";
    }

    /// <summary>Report keys of the prescription slips.</summary>
    public static class HisReportData
    {
        public const string MzChuFangDan_KL = nameof(MzChuFangDan_KL);
        public const string MzChuFangDan_A5_KL = nameof(MzChuFangDan_A5_KL);
        public const string MzChuFangDan_KL_CM = nameof(MzChuFangDan_KL_CM);
        public const string MzChuFangDan_A5_KL_CM = nameof(MzChuFangDan_A5_KL_CM);
        public const string MzChuFangDan_CY = nameof(MzChuFangDan_CY);
        public const string MzChuFangDan_CY_CM = nameof(MzChuFangDan_CY_CM);
    }
}
