/*
 * Defines three implicitly numbered values starting at 0: Type, Header, Footer.
 */
namespace RenneZa.DocView.Fragments
{
    public enum PHFType
    {
        Type,

        Header,

        Footer
    }
}
