/*
 * Creates, updates, deletes and fetches YbCostDetailUploadAudit records through async calls to the
 * /his/v1/ybCostDetailUploadAudit service route, built with ServiceRequestV2. Insert sends the
 * record as a JSON body with POST, and Update does the same with PUT. Delete and Get add the id to
 * the path. The methods are static and share no state.
 */
using System;
using RenneZa.Api.V2.His;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbCostDetailUploadAuditAutoApi
    {
        public async static Task Insert(RenneZa.His.Models.Db.YbCostDetailUploadAudit data)
        {
            await ServiceRequestV2.Post("/his/v1/ybCostDetailUploadAudit").Json().AddDataValues(data).RequestAsync();
        }
        public async static Task Update(RenneZa.His.Models.Db.YbCostDetailUploadAudit data)
        {
            await ServiceRequestV2.Put("/his/v1/ybCostDetailUploadAudit").Json().AddDataValues(data).RequestAsync();
        }
        public async static Task Delete(object id)
        {
            // A null id becomes null through id?.ToString(), and joining null adds nothing, so the
            // request then targets the bare route with no key.
            await ServiceRequestV2.Delete("/his/v1/ybCostDetailUploadAudit/" + id?.ToString()).RequestAsync();
        }
        public async static Task<RenneZa.His.Models.Db.YbCostDetailUploadAudit> Get(object id)
        {
            var result = await ServiceRequestV2.Get("/his/v1/ybCostDetailUploadAudit/" + id?.ToString()).RequestAsync();
            // The response is turned into one YbCostDetailUploadAudit by One<T>().
            return result.One<RenneZa.His.Models.Db.YbCostDetailUploadAudit>();
        }
    }
}
