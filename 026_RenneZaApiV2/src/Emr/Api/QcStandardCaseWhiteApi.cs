/*
 * Reads and deletes white-list entries for one hospital. The hospital code and entry id are
 * concatenated straight into the request path instead of being sent as arguments.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api.Auto;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 浙标白名单相关类
    /// </summary>
    public class QcStandardCaseWhiteApi : QcStandardCaseWhiteAutoApi
    {
        /// <summary>
        /// 获取白名单列表
        /// </summary>
        /// <param name="hospCode"></param>
        /// <returns></returns>
        public async static Task<List<object>> List(string hospCode)
        {
            // The response is returned as a list of untyped dynamic objects, with no model
            // mapping.
            var _r = await ServiceRequestV2.Get(60189.t() + hospCode)
            .RequestAsync();
            return _r.Dynamics();
        }

        public async static Task Delete(string hospCode, object id)
        {
            // A null id contributes nothing to the path. The response is awaited but never read.
            var _resp = await ServiceRequestV2.Delete(60199.t() + hospCode + 3882.t() + id?.ToString())
                        .RequestAsync();
        }


    }
}
