namespace RenneZa.His.MenZhen
{
    /// <summary>Flags and settlement keys the outpatient screens share.</summary>
    public static class Constant
    {
        /// <summary>电子发票参数为线下：不开电子发票</summary>
        public const string ELECTRONIC_INVOICE_DIS = "线下";

        public const string FLAG_YES = "1";

        public const string FLAG_NO = "0";

        public const string TRUE = "1";

        public const string FALSE = "0";

        /// <summary>Walk-in pricing settlement keys: the cost list (as BelvoVanBaoCun stores it) and the form state.</summary>
        public const string SettCostList = "Cost_List";
        public const string FormState = "FormState";

        /// <summary>API routes: a patient's card by card number; the default out-of-town insurance address.</summary>
        public const string MZ_HIS_GET_CARDINFO_BY_NO = "MzRegisterInfo/GetCardInfoByNo";
        public const string MZ_HIS_GET_DEFAULT_YBADDRESS_FORPTID = "MzRegisterInfo/GetDefaultYbAddress";

        /// <summary>Name of the hospital-code argument (sent as nameof).</summary>
        public const string HOSPITAL_NO = "HOSPITAL_NO";

        /// <summary>医保项目类别：诊断、检查、处方(药品)</summary>
        public const string HIL_ZD = "ZD";
        public const string HIL_JC = "JC";
        public const string HIL_CF = "CF";

        /// <summary>The cost categories that are examinations (comma list).</summary>
        public const string HIL_JC_CATEGORY = "3,4";

        /// <summary>医保结算处理状态：已结(预结算已做)</summary>
        public const string DICT_YBJSCLZT_YJ = "YJ";

        /// <summary>Hospital-code prefix of the hospitals whose insured registration needs no diagnosis.</summary>
        public const string JB_HOSPITAL_CODE_JSSZJY = "JSSZJY";
    }
}
