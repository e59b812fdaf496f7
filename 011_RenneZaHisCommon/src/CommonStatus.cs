namespace RenneZa.His.Common
{
    /// <summary>
    /// 通用状态
    /// </summary>
    public class CommonStatus
    {
        /// <summary>
        /// 数据状态（STATUS 列）
        /// </summary>
        public enum DataStatus
        {
            /// <summary>有效</summary>
            Effective = 1
        }
    }
}
