/*
 * Wraps two HisWebApi parameter endpoints as static async calls: posting one GyParameter as JSON
 * to save it, and getting the parameter list under "data" for one hospital code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Api.V2.His.Api.Auto;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    public class GyParameterApi : GyParameterAutoApi
    {
        public static async Task Save(GyParameter data)
        {
            await ServiceRequestV2.Post("HisWebApi/GyParameter/SaveParameter").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task<List<GyParameter>> HospitalParameters(string hospitalCode)
        {
            // The hospital code travels as a query argument.
            return await ServiceRequestV2.Get("HisWebApi/GyParameter/GetHospitalParameters")
                .Arg("hospitalCode", hospitalCode)
                .RequestList<GyParameter>("data");
        }
    }
}
