namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// The numbering starts at 7, so default(QCFilterMode), which is 0, is not a named member.
    /// </summary>
    public enum QCFilterMode
    {
        /// <summary>
        /// 归档申请列表
        /// </summary>
        申请归档 = 7,

        /// <summary>
        /// 已归档列表
        /// </summary>
        已归档 = 8,

        /// <summary>
        /// 已存档列表
        /// </summary>
        已存档 = 9
    }
}
