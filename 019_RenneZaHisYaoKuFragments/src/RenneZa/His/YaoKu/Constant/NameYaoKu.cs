namespace RenneZa.His.YaoKu.Constant
{
    /// <summary>
    /// Messages of the stock-out page's line checks (YaoPinChuKuFragment.OnCommandAdd), written from their names;
    /// the supplier text is the one the page's save shows.
    /// </summary>
    public static class NameYaoKu
    {
        public const string CHUKU_WAY_COLUMN_IS_NOT_NULL = "出库方式不能为空！";
        public const string CHUKU_PLACE_COLUMN_IS_NOT_NULL = "出库库房不能为空！";
        public const string MSG_GONGYINGSHANG_NOEMPTY = "供应商不能为空！";
    }
}
