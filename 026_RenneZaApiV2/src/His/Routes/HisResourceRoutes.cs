namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Routes of the base dictionaries and DIP patient records.
    /// </summary>
    internal static class ApiConstant
    {
        /// <summary>The registration type is appended to this route.</summary>
        public const string BaseDjlxList = "v2/his/baseDjlx/list/";
        public const string BaseFinancialCategoryListAll = "v2/his/baseFinancialCategory/listAll";
        public const string BaseModuleReportList = "v2/his/baseModuleReport/list";
        public const string BasePayTypeList = "v2/his/basePayType/list";
        public const string BaseReportTypeList = "v2/his/baseReportType/list";
        public const string DipPatientSave = "v2/his/dipPatient/saveList";
        public const string DipPatientList = "v2/his/dipPatient/listPage";
        public const string DipPatientImport = "v2/his/dipPatient/import";
    }

    /// <summary>
    /// Paging keys of the JSON body.
    /// </summary>
    internal static class AppConstant
    {
        public const string Size = "size";
        public const string Page = "page";
    }

    /// <summary>
    /// Routes of the app-facing His service.
    /// </summary>
    internal static class UrlStatic
    {
        /// <summary>Base path of the app-facing His service; the resource name follows it.</summary>
        public static string 得到前台Url()
        {
            return "api/his";
        }
    }

    /// <summary>
    /// Versioned routes of the His service.
    /// </summary>
    internal static class V
    {
        public static class API
        {
            public static class His
            {
                public static class V1
                {
                    public const string YkInStockRec = "api/his/v1/ykInStockRec";
                    public const string YkInventoryDetail = "api/his/v1/ykInventoryDetail";
                }
            }
        }
    }

    /// <summary>
    /// Routes of the insurance registration records, beside "HisApi/YbTyGrxx01".
    /// </summary>
    internal static class ServiceRoutes
    {
        /// <summary>The record id is appended to this route for reads and deletes.</summary>
        public const string YbTyOpLog = "HisApi/YbTyOpLog/";
        public const string YbZyGrxx01 = "HisApi/YbZyGrxx01";
        public const string YbZyGrxx01_Get = "HisApi/YbZyGrxx01/Get";
    }
}

namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// Resource routes of the base dictionaries, under "v2/his/" like their list queries.
    /// </summary>
    internal static class ApiUrlName
    {
        public const string BasePayType = "v2/his/basePayType";
        public const string BasePayTypeList = "v2/his/basePayType/one";
        public const string BaseModuleReport = "v2/his/baseModuleReport";
    }

    /// <summary>
    /// Argument names of the pay type key.
    /// </summary>
    internal static class DbFields
    {
        public const string HospitalCode = "hospitalCode";
        public const string PayCode = "payCode";
        public const string Type = "type";
    }

    /// <summary>
    /// Response fields.
    /// </summary>
    internal static class DataModels
    {
        public const string Data = "data";
    }

    public partial class YkPriceAdjustmentRecAutoApi
    {
        /// <summary>Wholesale price adjustment records, beside the "his/ypjdbg/..." queries.</summary>
        private const string Yk_PriceAdjustment_Rec_Controller = "his/ypjdbg/rec";
        /// <summary>Reads go to the same resource as the writes.</summary>
        private const string Yk_PriceAdjustmentRec_Controller = Yk_PriceAdjustment_Rec_Controller;
    }

    public partial class YkRetailPriceAdjustmentRecAutoApi
    {
        /// <summary>Retail price adjustment records, beside the "his/ypjdbg/...Zypj..." queries.</summary>
        private const string Yk_RetailPriceAdjustment_Rec_Controller = "his/ypjdbg/zypjRec";
        /// <summary>Reads go to the same resource as the writes.</summary>
        private const string Yk_RetailPriceAdjustmentRec_Controller = Yk_RetailPriceAdjustment_Rec_Controller;
    }
}
