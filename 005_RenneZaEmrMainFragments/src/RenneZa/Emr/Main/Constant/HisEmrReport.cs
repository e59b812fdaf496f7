namespace RenneZa.Emr.Main.Constant
{
    /// <summary>
    /// Report names of the nursing record pages, looked up with HisModule.HisReport (this build's choice of names).
    /// </summary>
    public static class HisEmrReport
    {
        public const string PatientHuLiRecordPrint = "护理记录单";
    }

    /// <summary>
    /// Template-menu types of the nursing record pages (HuLiTemplateMgrFragmentVM.InitMenu): the nursing record is
    /// "0", as EmrFragmentType describes.
    /// </summary>
    public static class HisReport
    {
        public const string PatientHuLiRecordPrint = "0";
    }
}
