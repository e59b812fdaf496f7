namespace RenneZa.His.MenZhen
{
    /// <summary>
    /// Tabs of the outpatient print window (MzSelectPrintWindow), in the order they stand there.
    /// </summary>
    public enum MzTyPrintTabIndex
    {
        /// <summary>处方单</summary>
        YzCf = 0,
        /// <summary>治疗单</summary>
        YzZl = 1,
        /// <summary>服药单</summary>
        YzFy = 2,
        /// <summary>检验单</summary>
        YzJy = 3,
        /// <summary>检查单</summary>
        YzJc = 4,
        /// <summary>划价单(机打)</summary>
        YzHj = 5
    }
}
