namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// 病历显示模式
    /// </summary>
    public enum BingLiEditMode
    {
        /// <summary>
        /// 编辑模式
        /// </summary>
        Edit,

        /// <summary>
        /// 质控只读模式
        /// </summary>
        QualityControl
    }
}
