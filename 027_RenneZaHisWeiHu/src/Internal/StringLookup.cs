using System.Globalization;
using System.Linq;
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

namespace cJxwT5Abi5ieaPFhYb
{
    /// <summary>The obfuscator's initialiser: it does nothing.</summary>
    internal static class VGBw0HDkD6ecRxNgrT
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MwMi0hXzNdo17()
        {
        }
    }
}

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>Another name of the hidden-string lookup; it points at the part's one lookup.</summary>
    internal static class ProtectedStrings
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Get(int id)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }
    }

    /// <summary>
    /// The user-message texts by key ("S_0045"): another name of the part's one lookup, by the
    /// key's number.
    /// </summary>
    internal static class UserMsg
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetResourceString(string key)
        {
            return ProtectedStrings.Get(int.Parse(new string(key.Where(char.IsDigit).ToArray()), CultureInfo.InvariantCulture));
        }
    }
}
