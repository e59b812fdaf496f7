/*
 * Defines five modes with implicit values, numbered 0 through 4 in declaration order.
 */
namespace RenneZa.DocView.Fragments
{
    public enum EditPatientBLMode
    {
        NewEmpty,

        NewFromTemplate,

        NewDaily,

        CopyFromDoc,

        Edit
    }
}
