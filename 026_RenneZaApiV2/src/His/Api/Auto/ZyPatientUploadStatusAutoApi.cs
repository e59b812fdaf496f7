/*
 * Wraps the remote HIS endpoints for ZyPatientUploadStatus records in four static async methods
 * that share nothing and need no call order. Writes (Insert, Update) serialize the entity into a
 * JSON body, while Delete and Get address a record by id in the query string and Get maps the
 * reply back to the entity type.
 */
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using System;
using System.Dynamic;
using System.Threading.Tasks;
namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZyPatientUploadStatusAutoApi
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async static Task Insert(ZyPatientUploadStatus data)
        {
            // Insert uses POST and Update uses PUT, each against its own endpoint path.
            await ServiceRequestV2.Post("his/api/ZyPatientUploadStatus/Insert")
           .Json()
          .AddDataValues(data, true)
          .RequestAsync("", true);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async static Task Update(ZyPatientUploadStatus data)
        {
            await ServiceRequestV2.Put("his/api/ZyPatientUploadStatus/Update")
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
            await ServiceRequestV2.Delete("his/api/ZyPatientUploadStatus/Delete?id=" + id?.ToString())
          .RequestAsync("", true);
        }
        /// <summary>
        /// 查询单条记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async static Task<ZyPatientUploadStatus> Get(object id)
        {
            // The id is turned into text with ToString(), so any object works as a key; null
            // leaves the id parameter empty.
            var re = await ServiceRequestV2.Get("his/api/ZyPatientUploadStatus/Get?id=" + id?.ToString())
          .RequestAsync("", true);
            // One<ZyPatientUploadStatus> maps the response's "data" member into the returned
            // entity.
            return re.One<ZyPatientUploadStatus>("data");
        }

    }
}
