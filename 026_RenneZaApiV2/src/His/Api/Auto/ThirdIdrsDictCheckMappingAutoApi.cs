/*
 * Wraps remote create, update, delete and read calls for ThirdIdrsDictCheckMapping records through
 * ServiceRequestV2, using one path string and changing only the HTTP verb. Insert and Update send
 * the entity as a JSON body. Delete and Get instead find a record by adding its id to the end of
 * the path string. The class keeps no state between calls.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ThirdIdrsDictCheckMappingAutoApi
    {
        /// <summary>
        /// 插入ThirdIdrsDictCheckMapping数据源
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Insert(RenneZa.His.Models.Db.ThirdIdrsDictCheckMapping data)
        {
            await ServiceRequestV2.Post("(Idc.Path.ThirdIdrsDictCheckMapping)").Json().AddDataValues(data, true) .RequestAsync();
        }

        /// <summary>
        /// 修改ThirdIdrsDictCheckMapping数据源
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Update(RenneZa.His.Models.Db.ThirdIdrsDictCheckMapping data)
        {
            await ServiceRequestV2.Put("(Idc.Path.ThirdIdrsDictCheckMapping)").Json().AddDataValues(data, true).RequestAsync();
        }

        /// <summary>
        /// 删除ThirdIdrsDictCheckMapping数据源
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task Delete(object id)
        {
            // The id's text goes straight after the path string with nothing between them. A null
            // id leaves the path string on its own, because concatenating null adds nothing.
            await ServiceRequestV2.Delete("(Idc.Path.ThirdIdrsDictCheckMapping)" + id?.ToString()).RequestAsync();
        }

        /// <summary>
        /// 获取ThirdIdrsDictCheckMapping数据源
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<RenneZa.His.Models.Db.ThirdIdrsDictCheckMapping> Get(object id)
        {
            var entity = await ServiceRequestV2.Get("(Idc.Path.ThirdIdrsDictCheckMapping)" + id?.ToString()).RequestAsync();

            // Converts the response's data member into the mapping entity, the same way Get does
            // for base users.
            return entity.One<RenneZa.His.Models.Db.ThirdIdrsDictCheckMapping>("data", true);
        }
    }
}
