/*
 * Defines explicit values 1 and 2, so the default value 0 matches no member.
 */
namespace RenneZa.DocView.Fragments
{
    public enum PaperOrientation
    {
        纵向 = 1,

        横向 = 2
    }
}
