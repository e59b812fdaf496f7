/*
 * Static wrappers send ZyHandoverRec insert, update, delete and fetch calls through
 * ServiceRequestV2, all using the same route text built from 2326; insert and update send the
 * record as JSON data values, while delete and get append the id to that route.
 */
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;
using RenneZa.Emr.Models;



namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class ZyHandoverRecAutoApi
    {
        /// <summary>
        /// 添加对象ZyHandoverRec
        /// </summary>
        public static async Task Insert(ZyHandoverRec data)
        {
            await ServiceRequestV2.Post($"{2326}").Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 修改对象ZyHandoverRec
        /// </summary>
        public static async Task Update(ZyHandoverRec data)
        {
            await ServiceRequestV2.Put($"{2326}").Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 删除ZyHandoverRec数据，可以批量删除 ，传入多个id，用英文逗号隔开
        /// </summary>
        public static async Task Delete(object id)
        {
            // The id is concatenated directly onto the route text, so a comma-separated list goes
            // out as one string.
            await ServiceRequestV2.Delete($"{2326}" + id).RequestAsync();
        }
        /// <summary>
        /// 获取单个对象实例ZyHandoverRec
        /// </summary>
        public static async Task<ZyHandoverRec> Get(object id)
        {
            var res = await ServiceRequestV2.Get($"{2326}" + id).RequestAsync();

            // Converts the response into a single ZyHandoverRec, passing "DataEmr" and true to
            // One.
            return res.One<ZyHandoverRec>("DataEmr",true);
        }

    }
}
