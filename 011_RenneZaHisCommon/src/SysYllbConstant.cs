/*
 * Holds two fixed integer codes, 0 and 1001, as static fields.
 */
namespace RenneZa.His.Common;

public class SysYllbConstant
{
    public static readonly int ZiFei = 0;

    public static readonly int TongRenWeldaNexNongHe = 1001;
}
