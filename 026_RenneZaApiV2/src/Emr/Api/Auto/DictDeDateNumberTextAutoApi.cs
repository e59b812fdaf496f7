/*
 * Sends DictDeDateNumberText records to a remote service and reads them back through
 * ServiceRequestV2, keeping no state between calls. Insert and Update share one looked-up path and
 * send the record as JSON data, while Delete and Get share a second path with the id appended.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

using Renneza.Service.Client;
        
using RenneZa.Common;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class DictDeDateNumberTextAutoApi
    {
        //插入数据
        public static async Task Insert(DictDeDateNumberText data)
        {
            await ServiceRequestV2.Post(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53330)).Json().AddDataValues(data).RequestAsync("");
        }

        //修改数据
        public static async Task Update(DictDeDateNumberText data)
        {
            await ServiceRequestV2.Put(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(53330)).Json().AddDataValues(data).RequestAsync("");
        }

        //删除数据
        public static async Task Delete(object id)
        {
            // A null id appends nothing, so the request goes to the bare path.
            await ServiceRequestV2.Delete(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(63890) + id?.ToString()).RequestAsync("");
        }

                //——根据ID获取数据
        public static async Task<DictDeDateNumberText> Get(object id)
        {
            // The response is turned into one record using a third looked-up string.
            return (await ServiceRequestV2.Get(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(63890) + id?.ToString()).RequestAsync("")).One<DictDeDateNumberText>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(138), true);
        }
    }
}
