/*
 * Declares an internal class whose constructors and Initialize method have empty bodies and are
 * marked NoInlining, so the JIT keeps each call.
 */
namespace Renneza.Service.Client.Internal
{
    class RuntimeGuard
    {
        static bool initialized;

        /// <summary>
        /// Calling this first runs the static constructor, if it has not run yet.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RuntimeGuard()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static RuntimeGuard()
        {
        }
    }
}
