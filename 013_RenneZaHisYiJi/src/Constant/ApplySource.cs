/*
 * Assigns each source kind a fixed integer code.
 */
namespace RenneZa.His.YiJi.Constant
{
    /// <summary>
    /// 申请单/结果来源
    /// </summary>
    public enum ApplySource
    {
        MenZhen = 1,
        ZhuYuan = 2,
        JiZhen = 3,
        /// <summary>
        /// No member has code 4, so casting 4 gives an unnamed value.
        /// </summary>
        TiJian = 5,
    }

}
