/*
 * Calls a remote service to insert, update, delete and fetch DictPaper records through
 * ServiceRequestV2, with every route built from the same ItemBase.az4qjLF46za value; insert and
 * update send the entity as JSON, while delete and fetch append the id to the route.
 */
using System;
using RenneZa.Common;
using RenneZa.Common.Helper;
using Renneza.Service.Client;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.Emr.Api.Auto//DictPaper
{
	/// <summary>
	/// 文书小类接口(自动生成)
	/// </summary>
	public class DictPaperAutoApi
	{
		/// <summary>
		/// 文书小类新增(自动生成,谨慎修改)
		/// </summary>
		/// <param name="data">实体</param>
		public static async Task Insert(RenneZa.Emr.Models.Db.DictPaper data)
		{
			// With useCamelCase false, the JSON body keeps the entity's property names exactly as
			// declared.
			await ServiceRequestV2.Post(ItemBase.az4qjLF46za("JWoCmGES2ZYNrWtY8yinUzcODJ")).Json().AddDataValues(data, useCamelCase: false).RequestAsync();
		}

		/// <summary>
		/// 文书小类更新(自动生成,谨慎修改)
		/// </summary>
		/// <param name="data">实体</param>
		public static async Task Update(RenneZa.Emr.Models.Db.DictPaper data)
		{
			await ServiceRequestV2.Put(ItemBase.az4qjLF46za("JWoCmGES2ZYNrWtY8yinUzcODJ")).Json().AddDataValues(data, useCamelCase: false).RequestAsync();
		}

		/// <summary>
		/// 文书小类删除(自动生成,谨慎修改)
		/// </summary>
		/// <param name="id">实体ID</param>
		public static async Task Delete(object id)
		{
			// A null id adds nothing, because id?.ToString() gives null and string concatenation
			// treats null as empty.
			await ServiceRequestV2.Delete(ItemBase.az4qjLF46za("JWoCmGES2ZYNrWtY8yinUzcODJ") + id?.ToString()).RequestAsync();
		}

		/// <summary>
		/// 文书小类详情(自动生成,谨慎修改)
		/// </summary>
		/// <param name="id">实体ID</param>
		public static async Task<RenneZa.Emr.Models.Db.DictPaper> Get(object id)
		{
			// One reads a single DictPaper from the response, using a second az4qjLF46za value as
			// the key.
			return (await ServiceRequestV2.Get(ItemBase.az4qjLF46za("JWoCmGES2ZYNrWtY8yinUzcODJ") + id?.ToString()).RequestAsync())
				.One<RenneZa.Emr.Models.Db.DictPaper>(ItemBase.az4qjLF46za("tbaDCewjzZabN0qXKivgWA"));
		}
	}
} 
