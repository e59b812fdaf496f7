
/*
 * An internal class with a static flag and a static Initialize method whose body is empty, so
 * calling it has no effect.
 */
namespace RenneZa.His.MenZhen
{
    internal class LoginOutInfoMgr
    {
        static bool initialized = false;
        internal static void Initialize()
        {
        }
    }
}
