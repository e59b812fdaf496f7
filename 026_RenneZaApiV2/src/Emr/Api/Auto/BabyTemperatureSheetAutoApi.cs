/*
 * Sends creates, updates, deletes and single-record reads of newborn temperature sheets to the
 * remote EMR service over HTTP, one awaited request per static call, with no shared state.
 */
using System;
using System.Web;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// 表：BabyTemperatureSheet  备注：新生儿体温单 的自动化Api类
    /// </summary>
    public class BabyTemperatureSheetAutoApi
    {

        public static async System.Threading.Tasks.Task Insert(BabyTemperatureSheet data)
        {

            // POST creates a record, with the whole object sent as a JSON body.
            await ServiceRequestV2.Post(CnTable.EMR_API + "/BabyTemperatureSheet").Json().AddDataValues(data).RequestAsync();
        }

        public static async System.Threading.Tasks.Task Update(BabyTemperatureSheet data)
        {

            // Sends the same JSON body as Insert, but by PUT, so it changes an existing row.
            await ServiceRequestV2.Put(CnTable.EMR_API + "/BabyTemperatureSheet").Json().AddDataValues(data).RequestAsync();
        }

        public static async System.Threading.Tasks.Task Delete(object id)
        {

            await ServiceRequestV2.Delete(CnTable.EMR_API + "/BabyTemperatureSheet?id=" + id).RequestAsync();
        }

        public static async System.Threading.Tasks.Task<BabyTemperatureSheet> Get(object id)
        {
             // The id is added to the query as its string form, so a null id leaves the value
             // empty.
             var resp = await ServiceRequestV2.Get(CnTable.EMR_API + "/BabyTemperatureSheet?id=" + id).RequestAsync();
             return resp.One<BabyTemperatureSheet>("BabyTemperatureSheet", true);
        }
    }
}
