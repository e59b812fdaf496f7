using System.Runtime.CompilerServices;

namespace cJxwT5Abi5ieaPFhYb
{
    /// <summary>
    /// The obfuscator's initialiser: an empty NoInlining call, as the shipped RuntimeGuard classes.
    /// </summary>
    internal static class VGBw0HDkD6ecRxNgrT
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void aMFgsKlzH1glv()
        {
        }
    }
}
