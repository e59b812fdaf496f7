/*
 * Static helpers that send insert, update, delete and single-record get requests for DictDeMacro
 * to the api/v1/emr/dictDeMacro endpoint through ServiceRequestV2. Insert and Update send the
 * object as a JSON body with POST and PUT. Delete and Get put a single id in the URL path rather
 * than in query arguments.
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
    /// DictDeMacro  客户端代码  自动生成
    /// 不允许手动修改，如必须修改，请生成后合并修改
    /// </summary>
    public class DictDeMacroAutoApi
    {
		/// <summary> 插入 </summary>
        public static async Task Insert(DictDeMacro data)
        {
            var res = await ServiceRequestV2.Post("api/v1/emr/dictDeMacro")
				.Json().AddDataValues(data)
				.RequestAsync();
        }

        /// <summary> 更新 </summary>
        public static async Task Update(DictDeMacro data)
        {
            var res = await ServiceRequestV2.Put("api/v1/emr/dictDeMacro")
				.Json().AddDataValues(data)
				.RequestAsync();
        }

        /// <summary> 删除 </summary>
        public static async Task Delete(object id)
        {
            // The id is appended as a path segment, so id 42 gives "api/v1/emr/dictDeMacro/42". A
            // null id makes the concatenation add nothing, which leaves "api/v1/emr/dictDeMacro/".
            var res = await ServiceRequestV2.Delete("api/v1/emr/dictDeMacro/" + id?.ToString())
				.RequestAsync();
        }

        /// <summary> 查询一条 </summary>
        public static async Task<DictDeMacro> Get(object id)
        {
            // This builds the same path as Delete, so a null id again requests the bare base path
            // ending in a slash.
            var res = await ServiceRequestV2.Get("api/v1/emr/dictDeMacro/" + id?.ToString())
				.RequestAsync();

            // The record is read from the response's "data" field, as in the list-item client.
            var data = res.One<DictDeMacro>("data", true);
            return data;
        }


    }
}
