using Renneza.Service.Client;

namespace RenneZa.His.MenZhen
{
    /// <summary>Keys of the fee totals in the settlement parameters (as the registration screen writes them).</summary>
    public static class FyRow
    {
        /// <summary>金额：总金额</summary>
        public const string JE = "CostSum";
    }

    /// <summary>Keys of the patient fields in the settlement parameters (as the registration screen writes them).</summary>
    public static class MzRegister
    {
        public const string NAME = "Name";
        public const string SEX = "Sex";
        /// <summary>门诊号码</summary>
        public const string MZHM = "Mzhm";
        /// <summary>挂号记录</summary>
        public const string NO = "RegisterId";
    }

    /// <summary>Keys of the charging desk's local settings.</summary>
    public static class SysConfigKey
    {
        public const string IS_ONLINE_INVOICE_MENZHEN = "MenZhen_ShouFei_IsOnlineInvoice";
    }

    /// <summary>The message an invoice-number read failure starts with (CommUtil.GetFPcode).</summary>
    public static class ReadFphmErrorExtension
    {
        public const string StartsMessage = "读取发票号";
    }

    /// <summary>Arguments and codes of the settlement requests.</summary>
    public static class CommArgs
    {
        /// <summary>收款类型：门诊缴费</summary>
        public const string SKLXSelectPayClassification = "门诊缴费";
        public const string XTRideHospitalCode = "hospitalCode";
        public const string ARG_NO = "no";

        public enum IS_SETTLEMENT
        {
            NotSettlement = 0,
            IsSettlement = 1
        }

        public enum CheckPay
        {
            NoCheckPay = 0,
            CheckPay = 1
        }
    }

    /// <summary>Request node of the settled fee rows.</summary>
    public static class MzPrice
    {
        public const string TABLE_NAME = "mz_price";
    }

    /// <summary>Keys of the settlement totals.</summary>
    public static class MedicalSettlement
    {
        public const string TOTAL_COST = "CostSum";
    }

    /// <summary>Invoice fields of the settlement parameters.</summary>
    public static class OutPatientHisInvoin
    {
        public const string FP_NO = "invoiceNo";
    }

    /// <summary>Fields of a settlement diagnosis row.</summary>
    public static class MzDiagnose
    {
        public const string DISEASE_CODE = "diseaseCode";
        public const string DISEASE_NAME = "diseaseName";
    }

    /// <summary>
    /// Fields of the self-pay settlement request and its reply. The switch fields (those sent
    /// without a value) ask the server to include that part of the settlement.
    /// </summary>
    public static class FeeCostViewRow
    {
        /// <summary>Reply node: the settlement id.</summary>
        public const string TABLE_NAME = "mzSettlementId";
        public const string YOUHUIJIANMIAN = "youHuiJianMian";
        public const string ACCOUNT_COSTS = "accountCosts";
        public const string CONSUMER_ACCOUNT_PAYMENTS_STUTAS = "paymentsStatus";
        public const string CONSUMER_ACCOUNT_PAYMENTS_SMDS = "paymentsSmds";
        public const string CONSUMER_ACCOUNT_PAYMENTS_SFHDM = "paymentsSfhdm";
        public const string CONSUMER_ACCOUNT_PAYMENTS_FYXX = "paymentsFyxx";
        public const string CONSUMER_ACCOUNT_PAYMENTS_GZLSHRS = "paymentsGzlshrs";
        public const string CONSUMER_ACCOUNT_PAYMENTS_GX = "paymentsGx";
        public const string CONSUMER_ACCOUNT_PAYMENTS_QX = "paymentsQx";
        public const string CONSUMER_ACCOUNT_PAYMENTS_QYTZXX = "isSmartYuShen";
        public const string CONSUMER_ACCOUNT_PAYMENTS_YDJZFS = "mzFangKai";
        public const string CONSUMER_ACCOUNT_PAYMENTS_GZLSHDXMENZ = "isMzUseCfJe";
        public const string CONSUMER_ACCOUNT_USE_INVOTE = "isInvoice";
        public const string CONSUMER_ACCOUNT_PAYMENTS_OTHER_DISEASE_CODE = "otherDiseaseCode";
        public const string CONSUMER_ACCOUNT_PAYMENTS_OTHER_DISEASE_NAME = "otherDiseaseName";
        public const string CONSUMER_ACCOUNT_PAYMENTS_DIAG_LIST = "diagList";
    }

    /// <summary>Request switches of the settlement calls.</summary>
    public static class ServiceRequestSwitchExtension
    {
        /// <summary>Turns on the named switch of the request (sent as true).</summary>
        public static ServiceRequestV2 Add(this ServiceRequestV2 request, string key)
        {
            return request.Add(key, true);
        }
    }
}

namespace RenneZa.His.MenZhen
{
    /// <summary>Categories of the local settings.</summary>
    public static class SysConfigCategory
    {
        /// <summary>Whether this desk prints electronic invoices ("1").</summary>
        public const string ELECTRONIC_INVOICE = "ElectronicInvoice";
    }
}
