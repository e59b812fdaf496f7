/*
 * Sends nurse-station requests that act on a patient's long-term order, each posting the patient
 * code as zyh and the order number as yzNo to its own service path.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    internal static class StationMenuNurseUtil
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<bool> AuthLeaveStopLongYz(string patientCode, long yzCode)
        {
            var rs = false;
            try
            {
                var req = await ServiceRequestV2.Post("/Station.Nurse.A7")
                    .Add("zyh", patientCode, false)
                    .Add("yzNo", yzCode, false)
                    .RequestAsync();
                // Reached only when the request completes without throwing; the response is not
                // read, and any exception leaves the result false.
                rs = true;
            }
            catch
            {
            }

            return rs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<bool> OperationStopLongYz(string patientCode, long yzCode)
        {
            var rs = false;
            try
            {
                var req = await ServiceRequestV2.Post("/Station.Nurse.A8")
                    .Add("zyh", patientCode, false)
                    .Add("yzNo", yzCode, false)
                    .RequestAsync();
                // Same success rule as AuthLeaveStopLongYz: true on any completed request.
                rs = true;
            }
            catch
            {
            }

            return rs;
        }
    }
}
