/*
 * Sends a cancel request by taking the dictionary stored under "GxDipCancelUpload" in the context
 * and passing it to GxDipApi.CallService as service "Shczy_Change".
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BribeFen.TDataWork;

namespace RenneZa.ThirdParty.Interface.GxDip
{
    /// <summary>
    /// 广西追溯 取消追溯
    /// </summary>
    public class GxCacnelUploadPusher : ITDataPusher
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Push(TDataWorkContext context)
        {
            // The as cast gives null when the stored value is null or is not an
            // IDictionary<string, object>.
            var param = context["GxDipCancelUpload"] as IDictionary<string, object>;

            // In that case the push returns quietly and makes no service call.
            if (param == null) return;
            GxDipApi.CallService("Shczy_Change", param);
        }
    }
}
