namespace RenneZa.His.YaoKu.Model
{
    /// <summary>
    /// Query types of the drug stock-movement report: the values of YaoPinJinXiaoViewModel.QueryTypeValue,
    /// whose setter shows the by-drug grid (A) for Left and the by-batch grid (B) for Center.
    /// </summary>
    public static class QueryType
    {
        /// <summary>
        /// By drug (the page lists it as 按药品).
        /// </summary>
        public static readonly string Left = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x454);

        /// <summary>
        /// By batch (the page lists it as 按批次).
        /// </summary>
        public static readonly string Center = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0x346);
    }
}
