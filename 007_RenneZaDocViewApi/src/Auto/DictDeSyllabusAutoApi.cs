using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// 层次
    /// </summary>
    public class DictDeSyllabusAutoApi : DocViewApiBase
	{
		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="parentModule">父模块名称</param>
		/// <param name="apiRoot">Api根级</param>
		public DictDeSyllabusAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
		{
		}


		/// <summary>
		/// 新增
		/// </summary>
		/// <param name="data">数据实体</param>
		public async Task Insert(DictDeSyllabus data)
		{
			// "DictDeSyllabus" is its own path segment under ApiRoot.
			await ServiceRequestV2.Post(this.ApiRoot + "/DictDeSyllabus")
				.Json()
				.AddDataValues(data,true)
				.RequestAsync();
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="data">数据实体</param>
		public async Task Update(DictDeSyllabus data)
		{
			// Same path and body as Insert; only PUT marks this as an update, so the key travels
			// inside data.
			await ServiceRequestV2.Put(this.ApiRoot + "/DictDeSyllabus")
				.Json()
				.AddDataValues(data,true)
				.RequestAsync();
		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="id">主键</param>
		public async Task Delete(object id)
		{
			await ServiceRequestV2.Delete(this.ApiRoot + "/DictDeSyllabus/" + id)
				.RequestAsync();
		}

		/// <summary>
		/// 获取单个模型
		/// </summary>
		/// <param name="id">主键</param>
		/// <returns>获取结果</returns>
		public async Task<DictDeSyllabus> Get(object id)
		{
			var result = await ServiceRequestV2.Get(this.ApiRoot + "/DictDeSyllabus/" + id)
				.RequestAsync();
			// The entity is read from the response's "data" field.
			return result.One<DictDeSyllabus>("data",true);
		}
	}
}
