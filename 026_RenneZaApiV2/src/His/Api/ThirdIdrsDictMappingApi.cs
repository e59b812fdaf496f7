/*
 * Adds two static async lookups for dictionary mappings, each sending a GET through
 * ServiceRequestV2 and converting the awaited response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2.Pacs.Api;
using RenneZa.His.Models.Db;
using RenneZa.Pacs.Models.Db;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdIdrsDictMappingApi : ThirdIdrsDictMappingAutoApi 
    {

        public static async Task<List<object>> List(string hisDictId)
        {
            // The given hisDictId is sent as the HisDictId argument, and the result is returned as
            // untyped dynamic objects.
            var responseEntity = await ServiceRequestV2.Get("query/third_idrs_dict_mapping_list")
               .Arg("HisDictId", hisDictId)
               .RequestAsync();
            return responseEntity.Dynamics();

        }
        public static async Task<List<ThirdIdrsDictMapping>> ListMapping()
        {
            var responseEntity = await ServiceRequestV2.Get("implement/third_idrs_dict_mapping")
               .RequestAsync();
            // Reads the response's "list" entry as typed ThirdIdrsDictMapping records; no filter
            // argument is sent.
            return responseEntity.List<ThirdIdrsDictMapping>("list");

        }
    }
}
