namespace RenneZa.Emr.Main.Constant
{
    /// <summary>
    /// Template types of the nursing record pages, handed to HuLiTemplateMgrFragmentVM.InitMenu (the "type" the template
    /// list asks for). The other pages pass their code as text: "0" the nursing record, "2" the child record, "-1" the
    /// puerperal record; the newborn record takes the free code between them (this build's choice).
    /// </summary>
    public static class EmrFragmentType
    {
        public const string BabyBLHuLiRecord = "1";
    }
}
