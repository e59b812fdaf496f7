/*
 * Exposes the remote service's case-history-contents resource as static async calls. Insert and
 * Update send the whole record as JSON to the collection path. Delete and Get put the id on that
 * path, and Get reads one CaseHistoryContent from the reply.
 */
#pragma warning disable

using RenneZa.Common;
using System;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;
namespace RenneZa.Api.V2.Emr.Api.Auto 
{
	/// <summary>
	/// CaseHistoryContentAutoApi
	/// </summary>
	public class CaseHistoryContentAutoApi 
	{
		/// <summary>
		/// 新增
		/// </summary>
		/// <param name="data"></param>
		public async static Task Insert(CaseHistoryContent data)
		{
			await ServiceRequestV2.Post("case-history-contents")
				.Json().AddDataValues(data)
				.RequestAsync();
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="data"></param>
		public async static Task Update(CaseHistoryContent data)
		{
			// Same path as Insert and no id in the URL; only the verb differs.
			await ServiceRequestV2.Put("case-history-contents")
				.Json().AddDataValues(data)
				.RequestAsync();
		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="id"></param>
		public async static Task Delete(object id)
		{
			// A null id makes ToString yield null, so the path ends in a bare slash.
			await ServiceRequestV2.Delete("case-history-contents/" + id?.ToString())
				.RequestAsync();
		}

		/// <summary>
		/// Get
		/// </summary>
		/// <param name="id"></param>
		public async static Task<CaseHistoryContent> Get(object id)
		{
			var result = await ServiceRequestV2.Get("case-history-contents/" + id?.ToString()).RequestAsync();
			// One converts the response into a single record.
			return result.One<CaseHistoryContent>();
		}
	}
}
