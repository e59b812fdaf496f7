/*
 * Wraps REST calls on one resource root. Insert posts the entity as JSON and Update puts it the
 * same way. Delete and Get pass the id in an "ids" query string, and Get reads the entity from the
 * response's "data" field.
 */
using System;
using System.Threading.Tasks;

using RenneZa.DocView.Models;
using Renneza.Service.Client;

namespace RenneZa.DocView.Api.Auto
{
	public class DictDeComplexAutoApi : DocViewApiBase
	{
		public DictDeComplexAutoApi(string parentModule, string apiRoot)
			: base(parentModule, apiRoot)
		{
		}

		/// <summary>
		/// 新增
		/// </summary>
		public async Task Insert(DictDeComplex data)
		{
			await ServiceRequestV2.Post(this.ApiRoot)
				.Json()
				.AddDataValues(data, true)
				.RequestAsync();
		}

		/// <summary>
		/// 修改
		/// </summary>
		public async Task Update(DictDeComplex data)
		{
			await ServiceRequestV2.Put(this.ApiRoot)
				.Json()
				.AddDataValues(data, true)
				.RequestAsync();
		}

		/// <summary>
		/// 删除
		/// </summary>
		public async Task Delete(object id)
		{
			// A null id gives an empty "ids" value, because the null-conditional yields null and
			// string concatenation treats null as empty.
			await ServiceRequestV2.Delete(this.ApiRoot+"?ids="+id?.ToString())
				.RequestAsync();
		}

		/// <summary>
		/// 查询
		/// </summary>
		public async Task<DictDeComplex> Get(object id)
		{
			var response = await ServiceRequestV2.Get(this.ApiRoot + "?ids=" + id?.ToString())
				.RequestAsync();
			return response.One<DictDeComplex>("data", true);
		}
	}
}
