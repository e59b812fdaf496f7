/*
 * Defines usage states stored as the ints 0 to 2.
 */
namespace RenneZa.Lis.Models
{
    /// <summary>
    /// 使用类型
    /// </summary>
    public enum StateType
    {
        #pragma warning disable 1591

        Unuse = 0,

        Use = 1,

        Delete = 2,

        /// <summary>
        /// Has the same value as Delete, so the two compare equal.
        /// </summary>
        All = 2
    }
}
