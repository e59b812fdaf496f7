using System.Globalization;
using System.Runtime.CompilerServices;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// This part's one lookup for the hidden strings (<c>WDEnvironment.TableString[n]</c>): it gives
    /// back a stable text for each number (its decimal digits) and decodes nothing.
    /// </summary>
    internal static class WDEnvironment
    {
        internal static readonly StringTable TableString = new StringTable();

        internal sealed class StringTable
        {
            internal string this[int id]
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return id.ToString(CultureInfo.InvariantCulture); }
            }
        }
    }
}
