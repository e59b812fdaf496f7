namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// Query routes of the drug-store reports, written from their caller (ChuKuQueryFragment.OnCommandRefresh):
    /// the stock-out detail report is asked for as the stock-in query page asks for its own ("RuKuQuery").
    /// </summary>
    public static class BaseData
    {
        public const string YK_Query_Chuku_Detail_New = "ChuKuQuery";
    }
}
