namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// The admission registration page's modes (ZhuYuanDengJiFragmentVM.Mode and the add command's argument): a new
    /// registration, one taken over from an outpatient, insurance or earlier visit, a referral, editing a registration,
    /// the history view and changing a baby's mother.
    /// </summary>
    public enum DengJiType
    {
        New,
        LaoHao,
        MenZhen,
        YiBao,
        ZhuanZhen,
        EditDengJi,
        History,
        ChangeBabyMother,
    }
}
