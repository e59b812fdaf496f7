/*
 * Looks up one hospital's system configuration by putting its code straight into the request path,
 * and returns the single result as dynamic.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdIdrsSystemConfigApi : ThirdIdrsSystemConfigAutoApi
    {
        public static async Task<dynamic> FindByHospitalCode(string hospCode)
        {
            var data = (await ServiceRequestV2.Get("IdrsSystemConfig/FindByHospitalCode/" + hospCode).RequestAsync("")).One();
            return data;
        }

    }
}
