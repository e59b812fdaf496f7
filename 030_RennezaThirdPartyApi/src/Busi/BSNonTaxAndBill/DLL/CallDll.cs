/*
 * Declares P/Invoke entry points into the native agency3intfc library: one sets connection
 * parameters, and one exchanges request and reply text through string buffers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.DLL
{
    public class CallDll
    {
        [DllImport("agency3intfc.dll")]
        public static extern Int32 initParams(string url, string appid, string appkey);

        /// <summary>
        /// outParams is marshaled as a writable buffer bounded by its Capacity, so callers must
        /// size it for the reply.
        /// </summary>
        [DllImport("agency3intfc.dll")]
        public static extern Int32 callagency3intfc(StringBuilder inParams, StringBuilder outParams);
    }
}
