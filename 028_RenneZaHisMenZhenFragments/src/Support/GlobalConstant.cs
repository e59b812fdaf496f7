namespace RenneZa.His.MenZhen
{
    /// <summary>
    /// Local settings of the charging screen's print choices; the screen reads them back under the
    /// same keys when it opens (MenZhenShouFeiViewModel.Init).
    /// </summary>
    public static class GlobalConstant
    {
        public static readonly string IS_PRINT_FAPIAO = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(43444);
        public static readonly string IS_PRINTMZBILLCF = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(43474);
        public static readonly string IS_PRINTMZBILLQD = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(43512);
        public static readonly string IS_PRINTYIBAOJIESUANDAN = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(43544);
    }

    /// <summary>Values the system parameters are compared with.</summary>
    public static class AppResource
    {
        public const string Value1 = "1";
    }

    /// <summary>Patient categories of the registration types (BaseDjlx.Brlx).</summary>
    public static class BaseQfList
    {
        /// <summary>普通病人</summary>
        public const string T_BRLX_ZC = "1";
    }
}
