/*
 * Sends create, update, delete and fetch calls for ApplyStudyDetailInfo records to a remote
 * service under the "/audsi/" path through ServiceRequestV2. Insert and Update send the entity as
 * a JSON body with POST and PUT. Delete and Get put the id in the path instead. No state is kept
 * between calls.
 */
using System;
using Renneza.Service.Client;
using RenneZa.Pacs.Models.Db;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
	public class ApplyStudyDetailInfoAutoApi
	{
		/// <summary>新增申请单检查详情数据</summary>  
       	/// <param name="data">申请单检查详情数据实体</param>   
		public static async Task Insert(ApplyStudyDetailInfo data)
		{
			await ServiceRequestV2.Post("/audsi/").Json().AddDataValues(data, true).RequestAsync();
		}
		/// <summary>修改申请单检查详情数据</summary>  
		/// <param name="data">申请单检查详情数据实体</param>   
		public static async Task Update(ApplyStudyDetailInfo data)
		{
			await ServiceRequestV2.Put("/audsi/").Json().AddDataValues(data, true).RequestAsync();
		}
		/// <summary>删除申请单检查详情数据</summary>  
       /// <param name="id">申请单检查详情数据Id</param> 
		public static async Task Delete(object id)
		{
			// A null id leaves the bare "/audsi/" path, because adding a null string adds nothing;
			// an id of 42 gives "/audsi/42".
			await ServiceRequestV2.Delete("/audsi/" + id?.ToString()).RequestAsync();
		}
		/// <summary>依据主键拿申请单检查详情数据</summary>  
		/// <param name="id">申请单检查详情数据实体Id</param>   
		/// <returns>申请单检查详情数据</returns> 
		public static async Task<ApplyStudyDetailInfo> Get(object id)
		{
			// The response is awaited first, then turned into a single ApplyStudyDetailInfo by
			// One.
			return (await ServiceRequestV2.Get("/audsi/" + id?.ToString()).RequestAsync()).One<ApplyStudyDetailInfo>(isHis: true);
		}
	}
}
