/*
 * Extends the generated YbHisItem API with two calls. One is a paged search for insurance charge
 * items built from a caller's filter dictionary. The other is a bulk status update sent as one
 * JSON body.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.His.Api
{
    public class YbHisItemApi: Auto.YbHisItemAutoApi
    {
        /// <summary>
        /// 查询医保收费项目列表
        /// </summary>
        /// <param name="data"></param>
        /// <param name="size"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static async Task<Paged<object>> List(Dictionary<string, object> data, int size, int page)
        {
            var request = new ReqV2();
            // The filter entries go into the JSON body first, then size and page are added, and
            // ListPageDynamics returns untyped rows in a Paged wrapper.
            request.Api("/api/yb-his-item/list")
                .Json()
                .AddDataValues(data)
                .Add("size", size)
                .Add("page", page);
            return await request.ListPageDynamics();
        }

        /// <summary>
        /// 批量修改状态
        /// </summary>
        /// <param name="status"></param>
        /// <param name="ybId"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<int> UpdateStatus(string status, string ybId, List<Dictionary<string, object>> data)
        {
            // Status, ybId and the list of row dictionaries travel together in one body, and the
            // int result is read as the response's single value.
            return (await ServiceRequestV2.Post("api/yb-his-item/update-status").Json().AddDataValues(new Dictionary<string, object>
            {
                {"status", status },
                {"ybId", ybId },
                {"data", data },
            }).RequestAsync()).One<int>();
        }
    }
}
