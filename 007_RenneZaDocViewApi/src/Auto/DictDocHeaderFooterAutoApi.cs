using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api.Auto
{
    /// <summary>
    /// 页眉页脚
    /// </summary>
    public class DictDocHeaderFooterAutoApi : DocViewApiBase
	{
		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="parentModule">父模块名称</param>
		/// <param name="apiRoot">Api根级</param>
		public DictDocHeaderFooterAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
		{
		}


		/// <summary>
		/// 新增
		/// </summary>
		/// <param name="data">数据实体</param>
		public async Task Insert(DictDocHeaderFooter data)
		{
			await ServiceRequestV2.Post(this.ApiRoot + "/DictDocHeaderFooter")
				.Json()
				.AddDataValues(data,true)
				.RequestAsync();
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="data">数据实体</param>
		public async Task Update(DictDocHeaderFooter data)
		{
			// No key is sent in the path, so the record is identified from data; the verb is the
			// only difference from Insert.
			await ServiceRequestV2.Put(this.ApiRoot + "/DictDocHeaderFooter")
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
			// The key goes into the path in its string form; a null key leaves the path ending in
			// "DictDocHeaderFooter/".
			await ServiceRequestV2.Delete(this.ApiRoot + "/DictDocHeaderFooter/" + id)
				.RequestAsync();
		}

		/// <summary>
		/// 获取单个模型
		/// </summary>
		/// <param name="id">主键</param>
		/// <returns>获取结果</returns>
		public async Task<DictDocHeaderFooter> Get(object id)
		{
			var result = await ServiceRequestV2.Get(this.ApiRoot + "/DictDocHeaderFooter/" + id)
				.RequestAsync();
			// The entity is read from the response's "data" field.
			return result.One<DictDocHeaderFooter>("data",true);
		}
	}
}
