/*
 * Static wrappers call the remote "v2/his/thirdUserInfo" route: Insert posts and Update puts the
 * whole record as a JSON body, while Delete and Get put the id in the path.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;


namespace RenneZa.Api.V2.His.Api.Auto {
    public class ThirdUserInfoAutoApi {
        /// <summary>
        /// 新增
        /// </summary>
		public static async Task Insert(ThirdUserInfo data){
			await ServiceRequestV2.Post("v2/his/thirdUserInfo").Json().AddDataValues(data).RequestAsync();
		}
		
		/// <summary>
        /// 更新
        /// </summary>
		public static async Task Update(ThirdUserInfo data){
			await ServiceRequestV2.Put("v2/his/thirdUserInfo").Json().AddDataValues(data).RequestAsync();
		}

		/// <summary>
        /// 删除
        /// </summary>
		public static async Task Delete(object id){
			await ServiceRequestV2.Delete("v2/his/thirdUserInfo/" + id).RequestAsync();
		}

		/// <summary>
        /// 获取
        /// </summary>
		public static async Task<ThirdUserInfo> Get(object id){
			// Awaits the response first, then takes its "data" entry through One<ThirdUserInfo> as
			// the returned record.
			return (await ServiceRequestV2.Get("v2/his/thirdUserInfo/" + id).RequestAsync()).One<ThirdUserInfo>("data");
		}


    }
}
