/*
 * Names three numeric comparisons: Equals is 0, Greater 1, Less 2.
 */
namespace RenneZa.Common.Converter
{
    /// <summary>
    /// 数值的比较
    /// </summary>
    public enum CompareType
    {
        Equals,
        Greater,
        Less,
    }
}
