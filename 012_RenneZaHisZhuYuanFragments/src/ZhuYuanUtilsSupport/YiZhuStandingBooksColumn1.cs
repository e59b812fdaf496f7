namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// Default-value keys of the order standing-book columns ("SGL:2,ZSL:10").
    /// </summary>
    public enum YiZhuStandingBooksColumn1
    {
        /// <summary>单次量 (SingleNum)</summary>
        SGL,
        /// <summary>总量 (TotalNum)</summary>
        ZSL,
    }
}
