namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// Record-type groups of the template tree, matched against the selected type's path (BingLiTemplateListFgmVM
    /// picks the template list's data type by them). The names are this build's choice.
    /// </summary>
    public static class DictCaseClworkGroup
    {
        public static class Codes
        {
            public const string ProgressRound = "病程记录";
            public const string PathologyRecord = "门诊住院病历";
            public const string SurgicalRecord = "手术记录";
            public const string InHospital = "住院";
        }
    }
}
