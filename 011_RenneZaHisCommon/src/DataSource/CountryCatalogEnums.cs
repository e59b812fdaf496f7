namespace RenneZa.His.Common.DataSource
{
    /// <summary>
    /// 国家目录费用类型 (an order fee item's PayType code). The source names only these two members and no
    /// numbers: the values are chosen here (listed in the README).
    /// </summary>
    public enum CountryCatalogFeeType
    {
        /// <summary>套餐按自费</summary>
        ComboPackageByZiFei = 1,
        /// <summary>套餐按医保</summary>
        ComboPackageByYiBao = 2
    }

    /// <summary>
    /// 国家目录类别 (catalogCategory of a smart-audit order detail); values chosen as above.
    /// </summary>
    public enum CountryCatalogCategoryTypeEnum
    {
        /// <summary>自费</summary>
        ZiFei = 1,
        /// <summary>医保</summary>
        YiBao = 2
    }
}
