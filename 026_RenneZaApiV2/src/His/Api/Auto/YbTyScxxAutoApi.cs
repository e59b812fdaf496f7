using System;
using System.Threading.Tasks;

using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// YbTyScxx 自动化Api
    /// </summary>
    public class YbTyScxxAutoApi
    {
        /// <summary>
        /// 增加YbTyScxx 对象
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Insert(YbTyScxx data) {
            var res = await ServiceRequestV2.Post("YbTyScxx").Json().AddDataValues(data).RequestAsync();
			
        }
		/// <summary>
        /// 更新YbTyScxx 对象
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Update(YbTyScxx data) {
            // Same route as Insert but with PUT, so the record's key has to travel inside data.
            var res = await ServiceRequestV2.Put("YbTyScxx").Json().AddDataValues(data).RequestAsync();
        }
		
        /// <summary>
        /// 删除YbTyScxx 对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task Delete(object id) {
            // As in Get, a null id leaves an empty segment and calls "YbTyScxx/".
            var res = await ServiceRequestV2.Delete("YbTyScxx/" + id?.ToString()).RequestAsync();
			
        }
		

		

       /// <summary>
        /// 获取YbTyScxx 对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<YbTyScxx> Get(object id) {
            var res = await ServiceRequestV2.Get("YbTyScxx/" + id?.ToString()).RequestAsync();
            // Only the response's "data" member is mapped to YbTyScxx.
            return res.One<YbTyScxx>("data");
        }
		
    }
}
