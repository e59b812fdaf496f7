/*
 * Static wrappers send create, update, delete and read requests for GyUserManageDept records to
 * the remote "v2/his/gyUserManageDept" route; they hold no state, so each call stands on its own.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;


namespace RenneZa.Api.V2.His.Api.Auto {
    public class GyUserManageDeptAutoApi {
        /// <summary>
        /// 新增
        /// </summary>
		public static async Task Insert(GyUserManageDept data){
			await ServiceRequestV2.Post("v2/his/gyUserManageDept").Json().AddDataValues(data).RequestAsync();
		}
		
		/// <summary>
        /// 更新
        /// </summary>
		public static async Task Update(GyUserManageDept data){
			await ServiceRequestV2.Put("v2/his/gyUserManageDept").Json().AddDataValues(data).RequestAsync();
		}

		/// <summary>
        /// 删除
        /// </summary>
		public static async Task Delete(object id){
			// The id is joined to the path by string concatenation, so id 12 targets
			// "v2/his/gyUserManageDept/12", while a null id leaves only the trailing slash.
			await ServiceRequestV2.Delete("v2/his/gyUserManageDept/" + id).RequestAsync();
		}

		/// <summary>
        /// 获取
        /// </summary>
		public static async Task<GyUserManageDept> Get(object id){
			return (await ServiceRequestV2.Get("v2/his/gyUserManageDept/" + id).RequestAsync()).One<GyUserManageDept>("data");
		}


    }
}
