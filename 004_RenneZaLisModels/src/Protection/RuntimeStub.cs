/*
 * Declares a class whose static constructor, instance constructor and Initialize method all have
 * empty bodies; NoInlining keeps each one as a separate call.
 */
using System.Runtime.CompilerServices;

namespace Protection
{
    internal class RuntimeStub
    {
        /// <summary>
        /// Starts as false, the default for a static bool.
        /// </summary>
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RuntimeStub()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static RuntimeStub()
        {
        }
    }
}
