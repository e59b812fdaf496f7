namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Routes of the HuaXin medical insurance service (HuaXinYbApi), under "His/HuaXinYb/" as the
    /// RaldaVioYb routes its base class uses sit under "His/RaldaVioYb/".
    /// </summary>
    internal static class Urls
    {
        public const string Data_SelectMzGrxxByPsnNoFromDatabase = "His/HuaXinYb/SelectMzGrxxByPsnNoFromDatabase";
        public const string Data_SelectZyGrxxByPsnNoFromDatabase = "His/HuaXinYb/SelectZyGrxxByPsnNoFromDatabase";
        public const string Data_YbRepairRefunditemdataForRemoveSetlid = "His/HuaXinYb/YbRepairRefunditemdataForRemoveSetlid";
        public const string Data_YbiAddInptLastTracingCode = "His/HuaXinYb/YbiAddInptLastTracingCode";
        public const string Data_YbiAddOutpLastTracingCode = "His/HuaXinYb/YbiAddOutpLastTracingCode";
        public const string Data_YbiDeleteOupaTracingCode = "His/HuaXinYb/YbiDeleteOupaTracingCode";
        public const string Data_YbiGetDuiZhangQueryPageNew = "His/HuaXinYb/YbiGetDuiZhangQueryPageNew";
        public const string Data_YbiQueryYBCaiGouDetail = "His/HuaXinYb/YbiQueryYBCaiGouDetail";
        public const string Data_YbiQueryYBCaiGouUploadInfo = "His/HuaXinYb/YbiQueryYBCaiGouUploadInfo";
        public const string Data_YbiQueryYBuploadjianchaimageinfo = "His/HuaXinYb/YbiQueryYBuploadjianchaimageinfo";
        public const string Data_YbiQueryYBuploadjianchainfo = "His/HuaXinYb/YbiQueryYBuploadjianchainfo";
        public const string Data_YbiQueryYBuploadjianchaiteminfo = "His/HuaXinYb/YbiQueryYBuploadjianchaiteminfo";
        public const string Data_YbiQueryYBuploadjianchasampleinfo = "His/HuaXinYb/YbiQueryYBuploadjianchasampleinfo";
        public const string Data_YbiQueryYBuploadjianyanalyiteminfo = "His/HuaXinYb/YbiQueryYBuploadjianyanalyiteminfo";
        public const string Data_YbiQueryYBuploadjianyaninfo = "His/HuaXinYb/YbiQueryYBuploadjianyaninfo";
        public const string Data_YbiQueryYBuploadjianyansampleinfo = "His/HuaXinYb/YbiQueryYBuploadjianyansampleinfo";
        public const string Data_YbiQueryYBuploadkucunchangeinfo = "His/HuaXinYb/YbiQueryYBuploadkucunchangeinfo";
        public const string Data_YbiUpdateTaskCaiGouItemStatus = "His/HuaXinYb/YbiUpdateTaskCaiGouItemStatus";
        public const string Data_YbiUpdateTaskJianChaStatus = "His/HuaXinYb/YbiUpdateTaskJianChaStatus";
        public const string Data_YbiUpdateTaskJianyanStatus = "His/HuaXinYb/YbiUpdateTaskJianyanStatus";
        public const string Data_YbiUpdateyBypancundelflag = "His/HuaXinYb/YbiUpdateyBypancundelflag";
    }

    /// <summary>
    /// Paging keys of the JSON body, as the other paged lists send them.
    /// </summary>
    internal static class FieldKey
    {
        public const string SIZE = "size";
        public const string PAGE = "page";
    }
}
