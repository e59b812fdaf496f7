/*
 * Reads hospital information and not-logged-in users from the service as untyped object lists.
 * Each call is a GET request asking for page 1, sorted by CreateTime ascending.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// GyDictHospitalInfo CLS（CS）
    /// </summary>
    public class GyDictHospitalInfoApi:GyDictHospitalInfoAutoApi 
    {
        public static async Task<List<object>> Hospitals()
        {

            // No page size is sent, so the result is whatever the service returns for page 1.
            List<object> listResult = await ServiceRequestV2.Get("196126")
                 .Arg("sortName", "CreateTime")
                 .Arg("sortOrder", "asc")
                 .Arg("PageIndex", $"1")
                 .RequestList();


            return listResult;

        }

        public static async Task<List<object>> getUnLoginUsers(string OrganCode)
        {
            // OrganCode is passed through string interpolation, so a null code is sent as an empty
            // string.
            List<object> listResult = await ServiceRequestV2.Get("196238")
                .Arg("OrganCode", $"{OrganCode}")
                .Arg("PageIndex", $"1")
                .Arg("sortName", "CreateTime")
                .Arg("sortOrder", "asc")
                .RequestList();

            return listResult;
        }

    }
}
