using System.Globalization;
using System.Runtime.CompilerServices;

namespace StringTable
{
    /// <summary>
    /// This part's one lookup for the hidden strings (reached as StringTable.StringLookup.Lookup,
    /// Strings.Lookup and a bare Lookup): it gives back a stable text for each number (its decimal
    /// digits) and decodes nothing.
    /// </summary>
    internal static class StringLookup
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Lookup(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
