/*
 * Exposes four remote HIS endpoints for ZyPatientDrg records as static async calls that keep no
 * state, so they can run in any order. Insert posts and Update puts the whole entity as a JSON
 * body, while Delete and Get send only the id in the query string.
 */
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using System;
using System.Dynamic;
using System.Threading.Tasks;
namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZyPatientDrgAutoApi
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async static Task Insert(ZyPatientDrg data)
        {
            await ServiceRequestV2.Post("his/api/ZyPatientDrg/Insert")
           .Json()
          .AddDataValues(data, true)
          .RequestAsync("", true);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async static Task Update(ZyPatientDrg data)
        {
            await ServiceRequestV2.Put("his/api/ZyPatientDrg/Update")
           .Json()
          .AddDataValues(data, true)
          .RequestAsync("", true);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async static Task Delete(object id)
        {
            // A null id gives a path ending in "?id=" with no value, because id?.ToString() yields
            // null and string concatenation treats null as empty.
            await ServiceRequestV2.Delete("his/api/ZyPatientDrg/Delete?id=" + id?.ToString())
          .RequestAsync("", true);
        }
        /// <summary>
        /// 查询单条记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async static Task<ZyPatientDrg> Get(object id)
        {
            var re = await ServiceRequestV2.Get("his/api/ZyPatientDrg/Get?id=" + id?.ToString())
          .RequestAsync("", true);
            // The record is read from the response's "data" member, not from the response root.
            return re.One<ZyPatientDrg>("data");
        }

    }
}
