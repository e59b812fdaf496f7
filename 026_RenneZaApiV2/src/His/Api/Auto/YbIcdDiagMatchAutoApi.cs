using System;
using System.Threading.Tasks;

using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// YbIcdDiagMatch 自动化Api
    /// </summary>
    public class YbIcdDiagMatchAutoApi
    {
        /// <summary>
        /// 增加YbIcdDiagMatch 对象
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Insert(YbIcdDiagMatch data) {
            var res = await ServiceRequestV2.Post("YbIcdDiagMatch").Json().AddDataValues(data).RequestAsync();
			
        }
		/// <summary>
        /// 更新YbIcdDiagMatch 对象
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Update(YbIcdDiagMatch data) {
            // The path carries no id, so the record to change is identified only by the fields
            // inside data.
            var res = await ServiceRequestV2.Put("YbIcdDiagMatch").Json().AddDataValues(data).RequestAsync();
        }
		
        /// <summary>
        /// 删除YbIcdDiagMatch 对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task Delete(object id) {
            // A null id turns into an empty string, so the request goes to "YbIcdDiagMatch/" with
            // no key instead of failing here.
            var res = await ServiceRequestV2.Delete("YbIcdDiagMatch/" + id?.ToString()).RequestAsync();
			
        }
		

		

       /// <summary>
        /// 获取YbIcdDiagMatch 对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<YbIcdDiagMatch> Get(object id) {
            var res = await ServiceRequestV2.Get("YbIcdDiagMatch/" + id?.ToString()).RequestAsync();
            // The record is read from the response's "data" member, not from its root.
            return res.One<YbIcdDiagMatch>("data");
        }
		
    }
}
