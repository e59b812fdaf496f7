namespace RenneZa.His.Common.Api.Auto
{
    /// <summary>
    /// Resource paths of the generated services: POST inserts, PUT updates, "/id" with GET reads
    /// and with DELETE removes.
    /// </summary>
    public static class ApiDefine
    {
        public static readonly string BaseModuleParams = "/api/v1/BaseModuleParams";
        public static readonly string BaseModuleReport = "/api/v1/BaseModuleReport";
    }
}
