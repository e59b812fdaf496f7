/*
 * Wraps the sub-dictionary resource at yb/dict-sub in four static async calls built with
 * ServiceRequestV2. Insert and Update send a YbDictSub as JSON data on the base path. Delete and
 * Get instead put the record's id into the path itself rather than passing it as a query argument.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;

using RenneZa.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbDictSubAutoApi
    {
        /// <summary>
        /// 创建子字典
        /// </summary>
        public static async Task Insert(YbDictSub data)
        {
            await ServiceRequestV2.Post("yb/dict-sub").Json()
                                  .AddDataValues(data)
                                  .RequestAsync();
        }

        /// <summary>
        /// 更新子字典
        /// </summary>
        public static async Task Update(YbDictSub data)
        {
            await ServiceRequestV2.Put("yb/dict-sub").Json()
                                  .AddDataValues(data)
                                  .RequestAsync();
        }

        /// <summary>
        /// 删除子字典
        /// </summary>
        public static async Task Delete(object id)
        {
            // The id is turned into text with ToString and appended to the path. For example, id
            // 42 gives yb/dict-sub/42, and a null id gives yb/dict-sub/ with nothing after the
            // slash.
            await ServiceRequestV2.Delete("yb/dict-sub/" + (id == null ? "" : id.ToString()))
                                  .RequestAsync();
        }

        /// <summary>
        /// 查询子字典
        /// </summary>
        public static async Task<YbDictSub> Get(object id)
        {
            return (await ServiceRequestV2.Get("yb/dict-sub/" + (id == null ? "" : id.ToString()))
                                  .RequestAsync()).One<YbDictSub>();
        }
    }
}
