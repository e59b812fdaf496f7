/*
 * Gives ApplyStudyInfo records the same four calls to the remote service, under the "/aasi/" path.
 * Insert posts the entity as JSON and Update puts it. Delete and Get build the path from the id.
 * Every method waits for its request to finish before returning.
 */
using System;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
	public class ApplyStudyInfoAutoApi
	{
		/// <summary>新增申请单检查数据</summary>  
       	/// <param name="data">申请单检查数据实体</param>   
		public static async Task Insert(ApplyStudyInfo data)
		{
			await ServiceRequestV2.Post("/aasi/").Json().AddDataValues(data, true).RequestAsync();
		}
		/// <summary>修改申请单检查数据</summary>  
		/// <param name="data">申请单检查数据实体</param>   
		public static async Task Update(ApplyStudyInfo data)
		{
			await ServiceRequestV2.Put("/aasi/").Json().AddDataValues(data, true).RequestAsync();
		}
		/// <summary>删除申请单检查数据</summary>  
       /// <param name="id">申请单检查数据Id</param> 
		public static async Task Delete(object id)
		{
			// A null id makes the path plain "/aasi/"; an id of 7 gives "/aasi/7".
			await ServiceRequestV2.Delete("/aasi/" + id?.ToString()).RequestAsync();
		}
		/// <summary>依据主键拿申请单检查数据</summary>  
		/// <param name="id">申请单检查数据实体Id</param>   
		/// <returns>申请单检查数据</returns> 
		public static async Task<ApplyStudyInfo> Get(object id)
		{
			// One maps the awaited response to one ApplyStudyInfo, passing isHis as true.
			return (await ServiceRequestV2.Get("/aasi/" + id?.ToString()).RequestAsync()).One<ApplyStudyInfo>(isHis: true);
		}
	}
}
