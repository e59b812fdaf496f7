/*
 * Fetches a hospital's DIP payment information by hospital code through a GET request and returns
 * the record read from the reply.
 */
using Renneza.Service.Client.Data;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.Common;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 医院DIP付费信息api
    /// </summary>
    public class GyHospitalDipInfoApi : GyHospitalDipInfoAutoApi
    {
        /// <summary>
        /// 获取医院DIP付费信息
        /// </summary>
        /// <param name="hospCode">医院code</param>
        public static async Task<GyHospitalDipInfo> GetHospitalDipInfo(string hospCode)
        {
            // The hospital code is interpolated into the URL path as given, with no escaping in
            // this method.
            var result = await ServiceRequestV2.Get($"V2/webapi/GyHospitalDipInfo/hiddenHospPasswordByCode/{hospCode}")
            .RequestAsync();
            return result.One<GyHospitalDipInfo>("hospitalDipInfo", true);
        }
    }
}
