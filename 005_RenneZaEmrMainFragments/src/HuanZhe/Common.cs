namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// The directory operations HuanZheMgrVM.HandleOpetation answers, and the filters that pick the
    /// documents of a directory each batch operation may act on (the node's own menu flags).
    /// </summary>
    internal static class Common
    {
        public const string 按项目签名 = "按项目签名";
        public const string 按项目取消签名 = "按项目取消签名";
        public const string 按项目审核 = "按项目审核";
        public const string 按项目取消审核 = "按项目取消审核";
        public const string 删除文档目录 = "删除文档目录";
        public const string 批量修改文档目录属性 = "批量修改文档目录属性";

        public static readonly BingLi.DocFilter DocToSignGangWeiFilter = doc => doc.IsShowQianZi;
        public static readonly BingLi.DocFilter ShowDocToCancelSignFilter = doc => doc.IsShowCancelQianZi;
        public static readonly BingLi.DocFilter ShowDocToAuditFilter = doc => doc.IsShowApproval;
        public static readonly BingLi.DocFilter ShowDocToCancelAuditFilter = doc => doc.IsShowCancelApproval;
    }
}
