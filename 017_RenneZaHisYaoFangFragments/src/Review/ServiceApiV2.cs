namespace RenneZa.His.YaoFang.Fragments.Review
{
    /// <summary>
    /// 处方点评所用的接口地址(与同目录其它点评接口同在 /yaofang/Review 下)
    /// </summary>
    public static class ServiceApiV2
    {
        /// <summary>
        /// 按月份(PrescriptionDate)和业务类型(BusType)统计抽样点评明细: dataList, CfTotal
        /// </summary>
        public const string GetStatisticalYfSampingDetail = "/yaofang/Review/getStatisticalYfSampingDetail";
    }
}
