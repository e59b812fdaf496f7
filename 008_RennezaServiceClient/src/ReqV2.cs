/*
 * Adds paging calls to ServiceRequestV2. Each call awaits the request and builds a Paged result
 * from the response's "totalCount" value and either its "list" items read as T or its dynamic
 * content.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client.Data;

namespace Renneza.Service.Client
{
    public class ReqV2 : ServiceRequestV2
    {
        /// <summary>
        /// 分页对象
        /// </summary>
        public async Task<Paged<T>> ListPage<T>()
        {
            var response = await RequestAsync("", true, 1);
            return new Paged<T>(response.One<int>("totalCount"), response.List<T>("list"));
        }

        public async Task<Paged<object>> ListPageDynamics()
        {
            var response = await RequestAsync("", true, 1);
            return new Paged<object>(response.One<int>("totalCount"), response.Dynamics());
        }
    }
}
