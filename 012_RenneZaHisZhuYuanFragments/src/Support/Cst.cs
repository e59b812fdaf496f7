namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// Dialog captions of the admission registration save (ZhuYuanDengJiFragmentVM.OnSaveDengJi): the alert title and the
    /// question asked before saving goes on.
    /// </summary>
    internal static class Cst
    {
        public const string TipDialogTitle = "提示";
        public const string Caption_SavePromt = "保存提示";
    }
}
