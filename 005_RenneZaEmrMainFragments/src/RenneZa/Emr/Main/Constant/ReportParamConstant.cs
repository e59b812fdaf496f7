namespace RenneZa.Emr.Main.Constant
{
    /// <summary>
    /// Names of the patient header parameters of the nursing record print templates (ReportHelper.SetReportParam). The
    /// templates' other parameters are named in PascalCase after their value ("ZdDiag", "Lines"); these follow suit,
    /// each named as its constant (this build's choice).
    /// </summary>
    public static class ReportParamConstant
    {
        public const string HospitalName = "HospitalName";
        public const string DeptName = "DeptName";
        public const string Name = "Name";
        public const string MZ_SEX = "MZ_SEX";
        public const string Age = "Age";
        public const string BedCode = "BedCode";
        public const string ZyCode = "ZyCode";
        public const string RuYuanDate = "RuYuanDate";
    }
}
