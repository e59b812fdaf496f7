/*
 * Fetches a patient's MzYzRec entries by sending hospital code and registerId as GET arguments to
 * a fixed relative path. The rows are returned as dynamic objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    public class MzYzRecApi : Auto.MzYzRecAutoApi
    {
        /// <summary>
        /// 查询患者医嘱
        /// </summary>
        /// <param name="hospCode">hospCode</param>
        /// <param name="registerId">registerId</param>
        /// <returns>dynamics</returns>
        public static async Task<List<dynamic>> ListPatientYz(string hospCode, string registerId)
        {
            var response = await Renneza.Service.Client.ServiceRequestV2
                .Get("Api/His/MzYzRec/ListPatientYz")
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId)
                .RequestAsync();

            // The rows stay untyped, so callers read fields by name with no compile-time check.
            return response.Dynamics();
        }
    }
}
