/*
 * Static wrappers that send inventory record requests to gateway endpoints for a paged query,
 * place setting, saving, a check and a batch endpoint keyed by id. Each call builds a
 * ServiceRequestV2 for a gateway API constant, adds JSON values or query arguments, and awaits the
 * response; only List and Check return data.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 药剂库存记录
    /// </summary>
    public class YkInventoryRecApi : Auto.YkInventoryRecAutoApi
    {
        public static async Task<Paged<YkInventoryRec>> List(Dictionary<string, object> queryData, int size, int page)
        {
            // The caller's query entries and the size and page values all go into one JSON body,
            // and ListPage reads the reply as a page of records.
            ReqV2 req = new ReqV2();
            ((ServiceRequestV2)req).Api(RenneZa.Api.V2.GateWayServerApis.YkInventoryRecQueryPage)
                .Json()
                .AddDataValues(queryData)
                .Add("size", size)
                .Add("page", page);
            return await req.ListPage<YkInventoryRec>();
        }

        public static async Task SetPlace(Dictionary<string, object> data)
        {
            await ServiceRequestV2.Post(RenneZa.Api.V2.GateWayServerApis.YkInventoryRecSetPlace).
                Json().
                 AddDataValues(data, true, true).
                 RequestAsync();
        }
        public static async Task Save(YkInventoryRec data)
        {
            await ServiceRequestV2.Post(RenneZa.Api.V2.GateWayServerApis.YkInventoryRecSave).
                Json().
                AddDataValues(data, true).
                RequestAsync();
        }
        public static async Task<int> Check(long id)
        {
            // The id goes out as a string query argument, and the int result is read from the
            // reply's "inventoryRecCheck" entry.
            ResponseEntityV2 rs = await ServiceRequestV2.Get(RenneZa.Api.V2.GateWayServerApis.YkInventoryRecCheck2).Arg("id", id + "").
                RequestAsync();
            return rs.One<int>("inventoryRecCheck");
        }
        public static async Task JieZhuan(long id)
        {
            // A single id is posted as JSON to the batch endpoint.
            await ServiceRequestV2.Post(RenneZa.Api.V2.GateWayServerApis.YkInventoryRecDrugYkJieZhuanBatch).Json()
                .Add("id", id).RequestAsync();
        }
    }
}
