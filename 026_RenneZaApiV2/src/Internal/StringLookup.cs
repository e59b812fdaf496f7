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

namespace RenneZa.Api.V2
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

    /// <summary>
    /// Another hidden-string lookup, keyed by an encoded text instead of a number: the key itself is
    /// the stable text given back; nothing is decoded.
    /// </summary>
    internal static class ItemBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string az4qjLF46za(string key)
        {
            return key;
        }
    }

    /// <summary>
    /// Other names of the hidden-string lookup, written as extensions on the number
    /// (<c>60204.t()</c>, <c>542297391214L.ToService()</c>); they point at the part's one lookup.
    /// </summary>
    internal static class StringLookupExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string t(this int id)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ToService(this long id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
