/*
 * Static wrappers that send price adjustment record requests to the "his/ypjdbg" service through
 * ServiceRequestV2 and reduce each reply to one value. GetModel sends a GET with id and
 * hospitalCode. Save, Audit and Back post the caller's dictionary as JSON and read back a single
 * field. The class keeps no state between calls.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
	///
	/// YkPriceAdjustmentRec
	///
	public class YkPriceAdjustmentRecApi : YkPriceAdjustmentRecAutoApi
	{ 

        /// <summary>
        /// 获取调价单详细
        /// </summary>
        /// <param name="hospitalCode">机构代码</param>
        /// <param name="id">调价单id</param>
        /// <returns></returns>
        public static async Task<object> GetModel(string hospitalCode,string id) 
        {
            // Both values are passed as request arguments. The path differs from the retail
            // variant's getZypjModel.
            var result = await ServiceRequestV2.Get("his/ypjdbg/getModel")
                .Arg("id", id)
                .Arg("hospitalCode", hospitalCode)
                .RequestAsync("");

            // The reply comes back as a single untyped object, so callers must cast or inspect it
            // themselves.
            return result.One();
        }

        /// <summary>
        /// 保存调价单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<string> Save(IDictionary<string, object> data)
        {
            // The caller's dictionary becomes the JSON body. Save, Audit and Back all pass true to
            // AddDataValues.
            var result = await ServiceRequestV2.Post("his/ypjdbg/save")
                .Json()
                .AddDataValues(data,true)
                .RequestAsync("");

            // Only the reply's "id" field is returned, read as a string.
            return result.One<string>("id");
        }

        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<string> Audit(IDictionary<string, object> data)
        {
            // The request body is built the same way as in Save, but it is posted to the audit
            // path.
            var result = await ServiceRequestV2.Post("his/ypjdbg/audit")
                .Json()
                .AddDataValues(data,true)
                .RequestAsync("");

            return result.One<string>("id");
        }

        /// <summary>
        /// 退回
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<int> Back(IDictionary<string, object> data)
        {
            var result = await ServiceRequestV2.Post("his/ypjdbg/back")
                .Json()
                .AddDataValues(data,true)
                .RequestAsync("");

            // Back returns the reply's int "status" field, not an id, which is why its return type
            // differs from Save and Audit.
            return result.One<int>("status");
        }
	}
}
