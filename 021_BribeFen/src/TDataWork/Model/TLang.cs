using System.Globalization;
using System.Runtime.CompilerServices;

namespace BribeFen.TDataWork.Model
{
    /// <summary>
    /// This part's one lookup for the hidden strings: the text of entry n is its decimal digits.
    /// Nothing is decoded, so each number gives its own stable key.
    /// </summary>
    public static class TLang
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Text(int n)
        {
            return n.ToString(CultureInfo.InvariantCulture);
        }
    }
}
