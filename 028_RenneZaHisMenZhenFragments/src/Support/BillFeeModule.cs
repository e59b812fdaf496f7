namespace RenneZa.His.MenZhen
{
    /// <summary>Fields of the insurance settlement requests and parameters (YiBaoJieSuanViewModel).</summary>
    public static class BillFeeModule
    {
        public const string MENZHENNO_FIELD = "menZhenNo";
        public const string TOTALMONEY_FIELD = "totalMoney";
        public const string GUJIEMONEY_FIELD = "guJieMoney";
        public const string QITAMONEY_FIELD = "qiTaMoney";
        public const string PERSONALMONEY_FIELD = "personalMoney";
        public const string YOUHUIJINE_FIELD = "youHuiJinE";
        public const string ZIFEIJINE_FIELD = "ziFeiJinE";
        public const string HUANGJIAODAIS_FIELD = "huanJiaoDais";
        public const string YONGYUANMEN_FIELD = "mzSettlement";
        public const string CHUFANGSETT_FIELD = "chuFangSetts";
        public const string YBCMZDJB02_FIELD = "ybCmzdjb02";
        public const string YBCMZDJB03_FIELD = "ybCmzdjb03";
        public const string YBCMZJS01_FIELD = "ybCmzjs01";
        public const string YBCMZJS02_FIELD = "ybCmzjs02";
        public const string YBCMZXMMX_FIELD = "ybCmzxmmx";
        public const string ISSMARTYUSHEN_FIELD = "isSmartYuShen";
        public const string MZ_FANGKAI_FIELD = "mzFangKai";
        public const string IsMzUseCfJe = "isMzUseCfJe";
        public const string ISINVOICE_FIELD = "isInvoice";
        public const string INVOICENO_FIELD = "invoiceNo";
        public const string INVOICESEQ_FIELD = "invoiceSeq";
        public const string SETTSTAFF_FIELD = "settStaff";
        public const string KAIDAN_NAME_FIELD = "kaiDanName";
        public const string DIAG_LIST_FILED = "diagList";
    }

    /// <summary>API server routes of the outpatient billing, and the reply node they answer in.</summary>
    public static class ServiceApi
    {
        public const string HIS_SERVICE_V2_BILL_MZ_DIAG_LIST_FEE = "bill/mz/diag/list/fee";
        public const string HIS_SERVICE_V2_BILL_UPDATE_MZSETTDIAG = "bill/mz/settdiag/update";
        public const string HIS_SERVICE_V2_BILL_YSHISGENERATE_MZSETT = "bill/mz/sett/generate";
        /// <summary>The program's skin-test result save (the ward's key, 012 HisWs), sent under its own name.</summary>
        public const string PATIENT_DOCTOR_ADVICE_PISHI = "PATIENT_DOCTOR_ADVICE_PISHI";
        /// <summary>The node of the HIS service's reply that holds the rows.</summary>
        public const string SERVICE_TYPE_V2_HIS = "result";
    }
}
