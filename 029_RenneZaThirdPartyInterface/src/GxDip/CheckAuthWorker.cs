/*
 * Passes the value stored under "GxDipAuth" in the work context, unchanged, to
 * GxDipApi.CallService under the service name "Shczy_AuthCheck".
 */
using System.Runtime.CompilerServices;
using System.Dynamic;
using BribeFen.TDataWork;
using RenneZa.Common;
using RenneZa.Common.Util;
using BribeFen;
using System.Windows;

namespace RenneZa.ThirdParty.Interface.GxDip
{
	/// <summary>
	/// 广西药品追溯验码
	/// </summary>
    public class CheckAuthWorker : ITDataWorker
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run(TDataWorkContext context)
        {
            // There is no type check or null check here; whatever the indexer yields is forwarded
            // as is.
            var authData = context["GxDipAuth"];
            GxDipApi.CallService("Shczy_AuthCheck", authData);
        }
    }
}
