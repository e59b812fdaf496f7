namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Fee-item codes the ward order page's request-slip print (PatientDocAdvicesViewModel.OnPrintApplyInfo) matches:
    /// the order type codes of the exam ("0") and lab ("1") slips and the financial types of their package items.
    /// The centre's code table is not in the program; each code holds its own key name (chosen values).
    /// </summary>
    public static class SayConstant
    {
        public const string FyXmDYZGYZXmbm = "FyXmDYZGYZXmbm";
        public const string FyXmHYWSXmbm = "FyXmHYWSXmbm";
        public const string FyXmCwlxYZJB = "FyXmCwlxYZJB";
        public const string FyXmCwlxYZHY = "FyXmCwlxYZHY";
    }
}
