/*
 * Adds two drug-dictionary mapping calls to the generated base class, both built on a ReqV2
 * request object: a paged JSON query with caller-supplied conditions, and a GET listing of central
 * dictionary drug items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdIdrsDictDrugMappingApi : RenneZa.Api.V2.His.Api.Auto.ThirdIdrsDictDrugMappingAutoApi
    {
        /// <summary>
        /// 【分页带条件查询医院药品字典对照集合】
        /// </summary>
        /// <param name="queryData">查询条件</param>
        /// <param name="size">每页大小</param>
        /// <param name="page">第几页</param>
        /// <returns>分页带条件查询医院药品字典对照集合</returns>
        public static async Task<Paged<dynamic>> ListByPage(Dictionary<string, dynamic> queryData, int size, int page)
        {
            var req = new ReqV2();
            // The condition dictionary's entries are added as JSON data values, then size and page
            // are added to the same data, so paging travels in the body rather than the URL.
            req.Api("ThirdIdrsDictDrugMapping/listByPage")
                .Json()
                .AddDataValues(queryData)
                .Add("size", size)
                .Add("page", page);
            // The result is a Paged wrapper of dynamic items, not a plain list.
            return await req.ListPageDynamics();
        }

        /// <summary>
        /// 【分页查询中心字典药品目录下的项目】
        /// </summary>
        /// <returns>分页查询中心字典药品目录下的项目</returns>
        public static async Task<List<dynamic>> ListIdrsDrugDict()
        {
            var req = new ReqV2();
            // Takes no paging arguments and returns a plain list.
            req.Api("ThirdIdrsDictDrugMapping/listIdrsDrugDict");
            // The GET method is set on the request object directly.
            req.Method = ServiceRequestV2.METHOD_GET;
            return await req.RequestList();
        }
    }
}
