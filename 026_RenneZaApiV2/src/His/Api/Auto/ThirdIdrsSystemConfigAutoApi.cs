/*
 * Sends insert, update, delete and get requests for system-config records to a remote handler,
 * with one static method per call built on ServiceRequestV2. No state is held between calls, so
 * they can be made in any order.
 */
using System;
using System.Web;

using Renneza.Service.Client;
using Newtonsoft.Json.Linq;

using RenneZa.Common.Extension;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ThirdIdrsSystemConfigAutoApi
    {
        #region 未命名分组
        public static async System.Threading.Tasks.Task Insert(RenneZa.His.Models.Db.ThirdIdrsSystemConfig data)
        {
             // AddDataValues places the record into the JSON body of the POST.
             await Renneza.Service.Client.ServiceRequestV2.Post("ThirdIdrsSystemConfigBaseApi/ThirdIdrsSystemConfig.ashx/Insert").Json().AddDataValues(data).RequestAsync();
        }

        public static async System.Threading.Tasks.Task Update(RenneZa.His.Models.Db.ThirdIdrsSystemConfig data)
        {
             await Renneza.Service.Client.ServiceRequestV2.Put("ThirdIdrsSystemConfigBaseApi/ThirdIdrsSystemConfig.ashx/Update").Json().AddDataValues(data).RequestAsync();

        } 

        public static async System.Threading.Tasks.Task Delete(object id)
        {
             // A null id becomes an empty query value, because id?.ToString() gives null and
             // concatenation treats null as empty.
             await Renneza.Service.Client.ServiceRequestV2.Delete("ThirdIdrsSystemConfigBaseApi/ThirdIdrsSystemConfig.ashx/Delete?id=" + id?.ToString()).RequestAsync();
        }
        
        public static async System.Threading.Tasks.Task<RenneZa.His.Models.Db.ThirdIdrsSystemConfig> Get(object id)
        {
            // The awaited response is read and its "data" field is converted into the config
            // record.
            return (await Renneza.Service.Client.ServiceRequestV2.Get("ThirdIdrsSystemConfigBaseApi/ThirdIdrsSystemConfig.ashx/Get?id=" + id?.ToString()).RequestAsync()).One<RenneZa.His.Models.Db.ThirdIdrsSystemConfig>("data");
        }
        #endregion
    }
}
