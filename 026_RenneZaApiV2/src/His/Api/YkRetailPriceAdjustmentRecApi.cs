/*
 * Static wrappers for retail price adjustment records that match YkPriceAdjustmentRecApi method
 * for method but use the separate getZypjModel, savezy, auditzy and backzy paths under
 * "his/ypjdbg". Each method builds one ServiceRequestV2 request, awaits RequestAsync with an empty
 * string, and returns one value from the reply. No state is shared between calls.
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
	/// YkRetailPriceAdjustmentRec
	///
	public class YkRetailPriceAdjustmentRecApi : YkRetailPriceAdjustmentRecAutoApi
	{
        /// <summary>
        /// 获取调价单详细
        /// </summary>
        /// <param name="hospitalCode">机构代码</param>
        /// <param name="id">调价单id</param>
        /// <returns></returns>
        public static async Task<object> GetModel(string hospitalCode, string id) 
        {
            // The arguments are the same as in the non-retail GetModel. Only the path differs, so
            // both kinds of record are looked up by id plus hospitalCode.
            var result = await ServiceRequestV2.Get("his/ypjdbg/getZypjModel")
                .Arg("id", id)
                .Arg("hospitalCode", hospitalCode)
                .RequestAsync("");

            // The reply comes back untyped, and the caller has to interpret its shape.
            return result.One();
        }

        /// <summary>
        /// 保存调价单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<string> Save(IDictionary<string, object> data)
        {
            // The caller supplies the whole record as a dictionary, and its entries become the
            // JSON body.
            var result = await ServiceRequestV2.Post("his/ypjdbg/savezy")
                .Json()
                .AddDataValues(data,true)
                .RequestAsync("");

            // The saved record's id is read from the reply's "id" field as a string.
            return result.One<string>("id");
        }

        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<string> Audit(IDictionary<string, object> data)
        {
            // This posts to auditzy rather than audit, so retail and non-retail records go to
            // separate review paths.
            var result = await ServiceRequestV2.Post("his/ypjdbg/auditzy")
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
            var result = await ServiceRequestV2.Post("his/ypjdbg/backzy")
                .Json()
                .AddDataValues(data,true)
                .RequestAsync("");

            // This returns the reply's "status" field as an int, not an id.
            return result.One<int>("status");
        }
	}
}
