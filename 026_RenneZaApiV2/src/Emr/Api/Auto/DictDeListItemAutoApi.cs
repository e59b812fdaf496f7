/*
 * Static helpers that send insert, update, delete and single-record get requests for
 * DictDeListItem to the api/v1/emr/dictDeListItem endpoint through ServiceRequestV2. Insert sends
 * the whole object as a JSON body with POST, and Update does the same with PUT. Delete and Get
 * identify one record by the pair deId and idx.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common;
using System.Net.Http;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// DictDeListItem  客户端代码  自动生成
    /// 不允许手动修改，如必须修改，请生成后合并修改
    /// </summary>
    public class DictDeListItemAutoApi
    {
		/// <summary> 插入 </summary>
        public static async Task Insert(DictDeListItem data)
        {
            var res = await ServiceRequestV2.Post("api/v1/emr/dictDeListItem")
				.Json().AddDataValues(data)
				.RequestAsync();
        }

        /// <summary> 更新 </summary>
        public static async Task Update(DictDeListItem data)
        {
            var res = await ServiceRequestV2.Put("api/v1/emr/dictDeListItem")
				.Json().AddDataValues(data)
				.RequestAsync();
        }

        /// <summary> 删除 </summary>
        public static async Task Delete(long deId,int idx)
        {
            // The key has two parts, so both deId and idx go as query arguments; for example, deId
            // 5 and idx 2 are sent as the strings "5" and "2".
            var res = await ServiceRequestV2.Delete("api/v1/emr/dictDeListItem")
				.Arg("deId", deId.ToString())
				.Arg("idx", idx.ToString())
				.RequestAsync();
        }

        /// <summary> 查询一条 </summary>
        public static async Task<DictDeListItem> Get(long deId,int idx)
        {
            var res = await ServiceRequestV2.Get("api/v1/emr/dictDeListItem/get")
				.Arg("deId", deId.ToString())
				.Arg("idx", idx.ToString())
				.RequestAsync();

            // The record is read from the response's "data" field; Get adds no handling of its
            // own.
            var data = res.One<DictDeListItem>("data", true);
            return data;
        }


    }
}
