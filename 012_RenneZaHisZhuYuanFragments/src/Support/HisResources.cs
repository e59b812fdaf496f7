using System.Runtime.CompilerServices;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>Another name of the hidden-string lookup (the admission page's resource texts, keyed by hex number);
    /// it points at the part's one lookup.</summary>
    internal static class HisResources
    {
        internal static string DE5F7D87 { [MethodImpl(MethodImplOptions.NoInlining)] get { return Get(0xDE5F7D87); } }
        internal static string C9480854 { [MethodImpl(MethodImplOptions.NoInlining)] get { return Get(0xC9480854); } }
        internal static string ADEE115E { [MethodImpl(MethodImplOptions.NoInlining)] get { return Get(0xADEE115E); } }

        private static string Get(uint id)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(unchecked((int)id));
        }
    }
}
