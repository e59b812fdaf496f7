/*
 * Wraps remote create, update, delete and read calls for ThirdIdrsBaseUser records, each as one
 * ServiceRequestV2 request to the same path string with a different HTTP verb. Insert and Update
 * send the whole entity as a JSON body. Delete and Get find a record by hospitalCode and id,
 * passed as request arguments. The class keeps no state, so its methods can be called in any
 * order.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ThirdIdrsBaseUserAutoApi
    {
        /// <summary>
        /// 插入ThirdIdrsBaseUser数据源
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Insert(RenneZa.His.Models.Db.ThirdIdrsBaseUser data)
        {
            // Posts the entity as JSON and discards what RequestAsync returns, so the caller gets
            // nothing back from the insert.
            await ServiceRequestV2.Post("(Idc.Path.ThirdIdrsBaseUser)").Json().AddDataValues(data, true) .RequestAsync();
        }

        /// <summary>
        /// 修改ThirdIdrsBaseUser数据源
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Update(RenneZa.His.Models.Db.ThirdIdrsBaseUser data)
        {
            await ServiceRequestV2.Put("(Idc.Path.ThirdIdrsBaseUser)").Json().AddDataValues(data, true).RequestAsync();
        }

        /// <summary>
        /// 删除ThirdIdrsBaseUser数据源
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task Delete(string hospitalCode,string id)
        {
            // Both keys go as arguments, so a record is matched by hospital code and id together,
            // not by id alone.
            await ServiceRequestV2.Delete("(Idc.Path.ThirdIdrsBaseUser)").Arg("hospitalCode",hospitalCode).Arg("id", id).RequestAsync();
        }

        /// <summary>
        /// 获取ThirdIdrsBaseUser数据源
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<RenneZa.His.Models.Db.ThirdIdrsBaseUser> Get(string hospitalCode, string id)
        {
            var entity = await ServiceRequestV2.Get("(Idc.Path.ThirdIdrsBaseUser)").Arg("hospitalCode", hospitalCode).Arg("id", id).RequestAsync();
            // Reads the record from the response's data member and converts it to the entity type.
            return entity.One<RenneZa.His.Models.Db.ThirdIdrsBaseUser>("data", true);
        }
    }
}
