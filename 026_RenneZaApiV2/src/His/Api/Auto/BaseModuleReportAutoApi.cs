/*
 * Wraps the BaseModuleReport remote endpoint in four stateless static async calls. Insert posts
 * and Update puts the record as a JSON body, while Delete and Get name one record by id in the URL
 * path.
 */
using System;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class BaseModuleReportAutoApi
    {
        public static async Task Insert(BaseModuleReport data)
        {
            await ServiceRequestV2.Post(ApiUrlName.BaseModuleReport).Json().AddDataValues(data, true).RequestAsync();
        }
        public static async Task Update(BaseModuleReport data)
        {
            await ServiceRequestV2.Put(ApiUrlName.BaseModuleReport).Json().AddDataValues(data, true).RequestAsync();
        }
        public static async Task Delete(Object id)
        {
            // The id is joined to the path as text, so a null id leaves a path ending in a bare
            // slash.
            await ServiceRequestV2.Delete(ApiUrlName.BaseModuleReport + "/" + id).RequestAsync();
        }
        public static async Task<BaseModuleReport> Get(Object id)
        {
            return (await ServiceRequestV2.Get(ApiUrlName.BaseModuleReport + "/" + id).RequestAsync()).One<BaseModuleReport>(DataModels.Data, true);
        }
    }
}
