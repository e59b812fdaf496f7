namespace RenneZa.His.Common.Api
{
    /// <summary>
    /// Request paths of the report and infectious-disease services, and the names of their
    /// arguments and answer fields.
    /// </summary>
    public static class Text
    {
        public static readonly string BaseReport_List = "/api/v1/BaseReport/List";
        public static readonly string BaseReport_FindByCode = "/api/v1/BaseReport/FindByCode";
        /// <summary>The report id follows the path.</summary>
        public static readonly string BaseReport_FindScriptById = "/api/v1/BaseReport/FindScriptById/";
        public static readonly string BaseReport_ListById = "/api/v1/BaseReport/ListById";
        public static readonly string BaseReport_GetContent = "/api/v1/BaseReport/GetContent";
        public static readonly string BaseReportType_List = "/api/v1/BaseReportType/List";
        public static readonly string GyInfectiousDisease_List = "/api/v1/GyInfectiousDisease/ListPage";
        /// <summary>Insert (POST), update (PUT) and, with "/id", delete.</summary>
        public static readonly string GyInfectiousDisease_Api = "/api/v1/GyInfectiousDisease";

        /// <summary>The answer field holding the records.</summary>
        public static readonly string Json_Page_Records = "records";
        public static readonly string hospCode = "hospCode";
        public static readonly string code = "code";
        public static readonly string page = "page";
        public static readonly string size = "size";
    }
}
