namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 电子处方药品明细的是/否标志（药品明细的注释：1是 0否）
    /// </summary>
    public static class NConvert
    {
        /// <summary>是否为医院制剂</summary>
        public static class DrugHospPrepFlag
        {
            public const string 否 = "0";
        }

        /// <summary>是否为主药</summary>
        public static class DrugMainMedcFlag
        {
            public const string 否 = "0";
        }

        /// <summary>急诊标志</summary>
        public static class DrugUrgtFlag
        {
            public const string 否 = "0";
        }

        /// <summary>是否为进口药品</summary>
        public static class DrugImpDrugFlag
        {
            public const string 否 = "0";
        }

        /// <summary>医院审批标志</summary>
        public static class DrugHospApprFlag
        {
            public const string 否 = "0";
        }
    }
}

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 电子处方页的服务键，按名称携带
    /// </summary>
    public static class SqlKey
    {
        public static class CommCacheService
        {
            /// <summary>性别字典（分组 1121）</summary>
            public const string QUERY_COMM_SEX = "CommCacheService.QUERY_COMM_SEX";
        }

        public static class MenZhenPwPrescriptionService
        {
            /// <summary>立即作废处方</summary>
            public const string OFFLINE_ABANDON_PRESCRIPTION = "MenZhenPwPrescriptionService.OFFLINE_ABANDON_PRESCRIPTION";
        }
    }

    public partial class PrescriptionWorkflowLnDlVM
    {
        /// <summary>结算撤销与处方撤销共用的撤销接口（以 request_type 区分），按名称携带</summary>
        private const string rxtyhiInsurCancel = "rxtyhiInsurCancel";
    }
}
