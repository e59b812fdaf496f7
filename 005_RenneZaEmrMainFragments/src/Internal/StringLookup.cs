using System.Globalization;
using System.Runtime.CompilerServices;

namespace btFy13pd5uf4WC4h18
{
    /// <summary>
    /// This part's one lookup for the hidden strings: it gives back a stable text for each number
    /// (its decimal digits) and decodes nothing.
    /// </summary>
    internal static class kgbOBx7BanbFa22Hp9
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ol99ukmDA(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}

namespace RenneZa.Emr.Main
{
    /// <summary>Another name of the hidden-string lookup; it points at the part's one lookup.</summary>
    internal static class StringTable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Get(int id)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }
    }
}

namespace RenneZa.Emr.Main
{
    /// <summary>Another form of the hidden-string lookup (a number's extension); it points at the part's one lookup.</summary>
    internal static class StringTableExtensions
    {
        internal static string ToFastString(this int id)
        {
            return StringTable.Get(id);
        }
    }
}
