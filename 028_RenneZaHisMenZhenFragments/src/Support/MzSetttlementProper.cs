namespace RenneZa.His.MenZhen
{
    /// <summary>
    /// Keys of the parameters the charging screen hands to the settlement screens.
    /// </summary>
    public static class MzSetttlementProper
    {
        /// <summary>结算方式</summary>
        public const string JIESUANMETHOD = "jieSuanMethod";
        /// <summary>结算方式：自费</summary>
        public const string _JIESUANMETHOD_ZIFEI = "zifei";
        /// <summary>选中的收费明细(List&lt;MzSettCostViewModel&gt;)</summary>
        public const string _SELFARELIST = "MzSettPatientFee";
        /// <summary>结算记录(MzSettlement)</summary>
        public const string _MZ_SETTLEMENT = "SettlementRecord";
        public const string _LIN_DIAG_CODE = "zhenDuanCode";
        public const string _LIN_DIAG_NAME = "zhenDuanName";
        /// <summary>已读取的医保病人(YBPatient)</summary>
        public const string YB_PATIENT = "YbPatientInfo";
    }
}
