namespace RenneZa.Api.V2
{
    /// <summary>
    /// Routes of the drug store inventory service, beside "/His/Api/Auto/YkInventoryRec/" of its
    /// auto client.
    /// </summary>
    internal static class GateWayServerApis
    {
        public const string YkInventoryRecQueryPage = "/His/Api/YkInventoryRec/QueryPage";
        public const string YkInventoryRecSetPlace = "/His/Api/YkInventoryRec/SetPlace";
        public const string YkInventoryRecSave = "/His/Api/YkInventoryRec/Save";
        public const string YkInventoryRecCheck2 = "/His/Api/YkInventoryRec/Check2";
        public const string YkInventoryRecDrugYkJieZhuanBatch = "/His/Api/YkInventoryRec/DrugYkJieZhuanBatch";
    }
}

namespace RenneZa.Api.V2.Messages
{
    /// <summary>
    /// Argument and body keys shared by the inpatient queries.
    /// </summary>
    internal static class CommonMessage
    {
        public const string A_hospCode = "hospCode";
        public const string A_REGISTER_ID = "registerId";
        public const string A_SIZE = "size";
        public const string A_PAGINATION_PAGE = "page";
    }
}

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Routes of the drug transfer and advance payment settings services, beside the
    /// "/his/api/..." routes of their auto clients.
    /// </summary>
    internal static class ServiceUrlV2
    {
        public static class His
        {
            public static class YkTransferRecApi
            {
                public const string GetModel = "/his/api/ykTransferRec/getModel";
                public const string Save = "/his/api/ykTransferRec/save";
                public const string Audit = "/his/api/ykTransferRec/audit";
                public const string Back = "/his/api/ykTransferRec/back";
            }

            public static class ZyAdvancePaymentConfApi
            {
                public const string List = "/his/api/zyAdvancePaymentConf/list";
                public const string Update = "/his/api/zyAdvancePaymentConf/update";
            }
        }
    }

    /// <summary>
    /// Codes of the app store service.
    /// </summary>
    internal static class Store_App
    {
        /// <summary>Business type of the insurance catalogue files.</summary>
        public const string BUSINESS_TYPE_MEDCARE = "MEDCARE";
    }
}
