namespace RenneZa.DocView.Api
{
    /// <summary>
    /// Keys of the document records posted to the document server, written as the callers' other
    /// keys are (camel case).
    /// </summary>
    public static class Literal
    {
        /// <summary>
        /// 文档内容
        /// </summary>
        public const string Content = "content";

        /// <summary>
        /// 用户ID，上传文件的目录 (the creating user, as the editor's records carry it)
        /// </summary>
        public const string uid = "createUserId";

        /// <summary>
        /// 内容是否已压缩上传(1:是)
        /// </summary>
        public const string IsZip = "isZip";

        /// <summary>
        /// 上传的文档文件ID
        /// </summary>
        public const string FileId = "fileId";
    }
}
