namespace RenneZa.DocView.Api.Enumeration
{
    /// <summary>
    /// Folder names under which DocFileApi stores uploaded files (its secondPath argument).
    /// </summary>
    public static class DocFileType
    {
        /// <summary>
        /// 文档模板
        /// </summary>
        public const string Doc_Template = nameof(Doc_Template);
    }
}
