using System.Windows.Controls;

namespace RenneZa.Emr.Main.Fragments
{
    /// <summary>
    /// The newborn nursing record page places this in its side column with no binding, and nothing in the program
    /// shows what it lists; it is an empty placeholder that shows nothing.
    /// </summary>
    public class DocContentHistoryFragment : UserControl
    {
    }
}
