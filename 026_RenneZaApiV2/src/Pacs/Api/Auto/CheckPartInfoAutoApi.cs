/*
 * Exposes the PACS node's CheckPartInfo resource through static async methods that share one URL
 * pattern. Insert and Update send the record as a JSON body to ServiceUrl.PacsNode +
 * "/CheckPartInfo" via POST and PUT. Delete and Get append the id as a path segment. Get converts
 * the response's "data" field into a CheckPartInfo, and the other methods return no data.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Pacs.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    public class CheckPartInfoAutoApi
    {
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="data">检查部位</param>
        public async static Task Insert(CheckPartInfo data)
        {
            await ServiceRequestV2.Post(ServiceUrl.PacsNode + "/CheckPartInfo")
                                .Json()
                                .AddDataValues(data)
                                .RequestAsync("");
        }


        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="data">检查部位</param>
        public async static Task Update(CheckPartInfo data)
        {
            await ServiceRequestV2.Put(ServiceUrl.PacsNode + "/CheckPartInfo")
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
           await ServiceRequestV2.Delete(ServiceUrl.PacsNode + "/CheckPartInfo/" + id)
                                .RequestAsync("");
        }


        

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="id">标识列</param>
        /// <returns></returns>
        public async static Task<CheckPartInfo> Get(object id)
        {
            // The id becomes text in the path, so Get(12) requests ".../CheckPartInfo/12". The
            // returned record is taken from the "data" entry by One<CheckPartInfo>.
            return (await ServiceRequestV2.Get(ServiceUrl.PacsNode + "/CheckPartInfo/" + id)
                                .RequestAsync("")).One<CheckPartInfo>("data");
        }

    }

}
