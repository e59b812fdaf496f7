/*
 * Calls a remote service to add, change, remove and read DictTemperatureTestTime records via
 * ServiceRequestV2; all four build their route from one ItemBase.az4qjLF46za value, and delete and
 * read append the id to it.
 */
using System;
using RenneZa.Common;
using RenneZa.Common.Helper;
using Renneza.Service.Client;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.Emr.Api.Auto//DictTemperatureTestTime
{
	/// <summary>
	/// 体温时间设置字典表接口(自动生成)
	/// </summary>
	public class DictTemperatureTestTimeAutoApi
	{
		/// <summary>
		/// 体温时间设置字典表新增(自动生成,谨慎修改)
		/// </summary>
		/// <param name="data">实体</param>
		public static async Task Insert(RenneZa.Emr.Models.Db.DictTemperatureTestTime data)
		{
			// The entity goes out as a JSON body, and its property names stay unchanged because
			// useCamelCase is false.
			await ServiceRequestV2.Post(ItemBase.az4qjLF46za("JWoCmGES2ZYNrWtY8yisqunZNB")).Json().AddDataValues(data, useCamelCase: false).RequestAsync();
		}

		/// <summary>
		/// 体温时间设置字典表更新(自动生成,谨慎修改)
		/// </summary>
		/// <param name="data">实体</param>
		public static async Task Update(RenneZa.Emr.Models.Db.DictTemperatureTestTime data)
		{
			// Update differs from Insert only in sending PUT instead of POST to the same route.
			await ServiceRequestV2.Put(ItemBase.az4qjLF46za("JWoCmGES2ZYNrWtY8yisqunZNB")).Json().AddDataValues(data, useCamelCase: false).RequestAsync();
		}

		/// <summary>
		/// 体温时间设置字典表删除(自动生成,谨慎修改)
		/// </summary>
		/// <param name="id">实体ID</param>
		public static async Task Delete(object id)
		{
			// The id is joined onto the route with no separator added, so an id of 5 gives the
			// route value followed by 5; a null id leaves the route bare.
			await ServiceRequestV2.Delete(ItemBase.az4qjLF46za("JWoCmGES2ZYNrWtY8yisqunZNB") + id?.ToString()).RequestAsync();
		}

		/// <summary>
		/// 体温时间设置字典表详情(自动生成,谨慎修改)
		/// </summary>
		/// <param name="id">实体ID</param>
		public static async Task<RenneZa.Emr.Models.Db.DictTemperatureTestTime> Get(object id)
		{
			// The record is taken from the response by One, keyed by the same value that
			// DictPaperAutoApi.Get uses.
			return (await ServiceRequestV2.Get(ItemBase.az4qjLF46za("JWoCmGES2ZYNrWtY8yisqunZNB") + id?.ToString()).RequestAsync())
				.One<RenneZa.Emr.Models.Db.DictTemperatureTestTime>(ItemBase.az4qjLF46za("tbaDCewjzZabN0qXKivgWA"));
		}
	}
} 
