/*
 * Names the four arithmetic operations, numbered zero to three in order.
 */
namespace RenneZa.Common.Converter
{
    /// <summary>
    /// 算法
    /// </summary>
    public enum ArithmeticType
    {
        Add,
        Subtract,
        Multiply,
        Divide,
    }
}
