/*
 * Wraps the PACS node's CheckPartCompare resource as static async calls. Insert posts and Update
 * puts the record as a JSON body to the collection path. Delete and Get address one record by
 * appending its id to that path, and Get reads the record from the response's "data" field. No
 * state is shared, so each call builds and sends its own request.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Pacs.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    public class CheckPartCompareAutoApi
    {
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="data">检验标本与检查部位对照</param>
        public async static Task Insert(CheckPartCompare data)
        {
            // The response is awaited and then dropped, so nothing comes back to the caller.
            await ServiceRequestV2.Post(ServiceUrl.PacsNode + "/CheckPartCompare")
                                .Json()
                                .AddDataValues(data)
                                .RequestAsync("");
        }


        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="data">检验标本与检查部位对照</param>
        public async static Task Update(CheckPartCompare data)
        {
            await ServiceRequestV2.Put(ServiceUrl.PacsNode + "/CheckPartCompare")
                                .Json()
                                .AddDataValues(data)
                                .RequestAsync("");
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">标识列</param>
        public async static Task Delete(object id)
        {
           // The id is joined to the path as text, so id 7 gives ServiceUrl.PacsNode +
           // "/CheckPartCompare/7". A null id leaves the path ending in a slash.
           await ServiceRequestV2.Delete(ServiceUrl.PacsNode + "/CheckPartCompare/" + id)
                                .RequestAsync("");
        }


        

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="id">标识列</param>
        /// <returns></returns>
        public async static Task<CheckPartCompare> Get(object id)
        {
            return (await ServiceRequestV2.Get(ServiceUrl.PacsNode + "/CheckPartCompare/" + id)
                                .RequestAsync("")).One<CheckPartCompare>("data");
        }

    }

}
