namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 模板元素字典的记录类型（DictDeCaseTmpl.Type）
    /// </summary>
    public enum DeCaseTmplType
    {
        /// <summary>
        /// 模板分类（目录），树里显示为文件夹
        /// </summary>
        Template = 1
    }
}
