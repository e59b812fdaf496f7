/*
 * Creates, changes, deletes and fetches DictDeList records on a remote service via
 * ServiceRequestV2. Insert and Update send the record as JSON data to the same path, while Delete
 * and Get build their path from a different lookup plus the id's text.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

using Renneza.Service.Client;
        
using RenneZa.Common;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class DictDeListAutoApi
    {
        //插入数据
        public static async Task Insert(DictDeList data)
        {
            // Insert posts and Update puts to this same path, so only the HTTP verb differs
            // between them.
            await ServiceRequestV2.Post(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53470)).Json().AddDataValues(data).RequestAsync("");
        }

        //修改数据
        public static async Task Update(DictDeList data)
        {
            await ServiceRequestV2.Put(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53470)).Json().AddDataValues(data).RequestAsync("");
        }

        //删除数据
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1858) + id?.ToString()).RequestAsync("");
        }

                //——根据ID获取数据
        public static async Task<DictDeList> Get(object id)
        {
            // Reads one DictDeList from the response with the same lookup number as
            // DictDeDateNumberText's Get.
            return (await ServiceRequestV2.Get(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1858) + id?.ToString()).RequestAsync("")).One<DictDeList>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(138), true);
        }
    }
}
