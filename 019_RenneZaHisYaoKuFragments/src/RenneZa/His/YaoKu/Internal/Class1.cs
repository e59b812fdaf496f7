/*
 * Declares an internal initializer type whose static method and both constructors have empty
 * bodies and are marked not to be inlined, plus a four-argument delegate type.
 */
using System.Runtime.CompilerServices;

namespace RenneZa.His.YaoKu.Internal
{
  internal class ModuleInitializer
  {
    private static bool initialized;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void Initialize()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ModuleInitializer()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static ModuleInitializer()
    {
    }
  }
}

/// <summary>
/// Like a four-input Func, except the fourth argument is passed by ref, so the target can read and
/// replace the caller's variable.
/// </summary>
internal delegate TResult RefFunc<T1, T2, T3, T4, TResult>(T1 arg1, T2 arg2, T3 arg3, ref T4 arg4);
