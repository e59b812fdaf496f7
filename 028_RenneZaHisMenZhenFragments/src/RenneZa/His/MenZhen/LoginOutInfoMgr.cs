using His.Parameter;
using RenneZa.Admin.Routine;
using RenneZa.Common;
using RenneZa.Common.Routine;
using RenneZa.His.ViewModel;

using RenneZa.Utility;
namespace RenneZa.His.MenZhen
{
    internal class LoginOutInfoMgr
    {
        static bool initialized = false;
        /// <summary>
        /// Startup hook. The body is empty, so calling it has no effect.
        /// </summary>
        internal static void Initialize()
        {
        }
    }
}
