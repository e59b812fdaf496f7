/*
 * Defines explicit values 0 to 2; the zero member is also the enum's default value.
 */
namespace RenneZa.DocView.Fragments
{
    public enum UseSex
    {
        不限 = 0,
        男性 = 1,
        女性 = 2
    }
}
