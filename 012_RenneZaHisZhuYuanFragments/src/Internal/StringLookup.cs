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

namespace Sys
{
    /// <summary>Another name of the hidden-string lookup; it points at the part's one lookup.</summary>
    internal static class app
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ol99ukmDA(int id)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }
    }
}

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>Another name of the hidden-string lookup; it points at the part's one lookup.</summary>
    internal static class StringHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Get(int id)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }
    }
}

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// The obfuscator's initialiser called at the top of the deposit query page: it does nothing.
    /// </summary>
    internal static class VariableBarrier
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureEquality()
        {
        }
    }
}
