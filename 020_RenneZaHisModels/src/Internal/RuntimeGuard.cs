using System.Runtime.CompilerServices;

namespace cJxwT5Abi5ieaPFhYb
{
    /// <summary>
    /// The obfuscator's initialiser: an empty NoInlining call, as the shipped RuntimeGuard classes.
    /// </summary>
    internal static class VGBw0HDkD6ecRxNgrT
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Q8VTS9Kzl3PlD()
        {
        }
    }
}

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Another name of the obfuscator's initialiser: an empty NoInlining call.
    /// </summary>
    internal static class ModuleGuard
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }
    }
}
