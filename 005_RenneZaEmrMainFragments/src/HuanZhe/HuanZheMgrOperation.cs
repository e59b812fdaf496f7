namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// Operation names the patient tree hands on (HuanZheMgrVM.LoadNodeDetail, then OperateEvent to
    /// BingLiMgrVM, which opens a node on "打开").
    /// </summary>
    public static class HuanZheMgrOperation
    {
        public const string OPEN = "打开";
    }
}
