/*
 * Wraps the remote service's his/ybPatientBloodRec endpoints as static async calls. Each method
 * builds one request through ServiceRequestV2 and awaits it, and only Get reads a result back. No
 * state is kept between calls.
 */
using System;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
	/// <summary>
	/// 出院病人血费记录Api类
	/// </summary>
	public class YbPatientBloodRecAutoApi
	{
		/// <summary>
		/// 保存
		/// </summary>
		/// <param name="data">出院病人血费记录实体对象</param>
		public static async System.Threading.Tasks.Task Insert(YbPatientBloodRec data)
		{
			// Insert sends POST and Update sends PUT to the same save path, so the HTTP verb alone
			// tells the service whether to create or to update.
			await ServiceRequestV2.Post($"his/ybPatientBloodRec/save")
				.Json().AddDataValues(data, true)
				.RequestAsync();
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="data">出院病人血费记录实体对象</param>
		public static async System.Threading.Tasks.Task Update(YbPatientBloodRec data)
		{
			await ServiceRequestV2.Put($"his/ybPatientBloodRec/save")
				.Json().AddDataValues(data, true)
				.RequestAsync();
		}
		
		/// <summary>
		/// 根据id删除出院病人血费记录
		/// </summary>
		/// <param name="id">id</param>
		public static async System.Threading.Tasks.Task Delete(object id)
		{
			// The id is put into the path by its string form, so a null id leaves the last segment
			// empty.
			await ServiceRequestV2.Delete($"his/ybPatientBloodRec/remove/{id}")
				.RequestAsync();
		}

		/// <summary>
        /// 根据id获取出院病人血费记录
        /// </summary>
        /// <param name="id">id</param>
		public static async System.Threading.Tasks.Task<YbPatientBloodRec> Get(object id)
        {
			var serviceResult = await ServiceRequestV2.Get($"his/ybPatientBloodRec/get/{id}")
				.RequestAsync();
			
            // The service reply is turned into a single typed record.
            return serviceResult.One<YbPatientBloodRec>();
			
        }
		
	}
} 
