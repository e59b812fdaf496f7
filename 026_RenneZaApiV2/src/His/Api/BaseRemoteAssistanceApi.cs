/*
 * Wraps two service calls on remote assistance records. List posts the caller's dictionary as a
 * JSON body and turns the reply into typed objects. Update sends the same kind of dictionary with
 * a PUT request and returns nothing to the caller.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    ///<summary>
    ///BaseRemoteAssistance CLS Class(CS)
    ///</summary>
    public class BaseRemoteAssistanceApi:BaseRemoteAssistanceAutoApi 
    {
        ///<summary>
        ///查询列表
        ///</summary>
        ///<returns>HIS.Model BaseRemoteAssistance IList</returns>
        public static async Task<List<BaseRemoteAssistance>> List(Dictionary<string, object> data)
        {
            ResponseEntityV2 responseEntity = await ServiceRequestV2.Post("10608")
                .Json().AddDataValues(data, true)
                .RequestAsync();
            // Only the "base_remote_assistance" entry of the reply becomes the returned list.
            return responseEntity.List<BaseRemoteAssistance>("base_remote_assistance");
        }

        public static async Task Update(Dictionary<string,object> data)
        {
            // AddDataValues gets a third true flag here that List does not pass.
            ResponseEntityV2 responseEntity = await ServiceRequestV2.Put("10690")
                .Json().AddDataValues(data, true, true)
                .RequestAsync();
        }
    }

}
