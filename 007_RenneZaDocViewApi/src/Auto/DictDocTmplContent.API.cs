using System.Threading.Tasks;
using System.Runtime;
using RenneZa.DocView.Models;
using Renneza.Service.Client;


namespace RenneZa.DocView.Api.Auto {
/// <summary>
/// 词典模版服务接口
/// </summary>
public class DictDocTmplContentAutoApi : DocViewApiBase {
	/// <summary>
	///	构造函数
	/// </summary>
	/// <param name="parentModule">API接口的基础模块名称</param>
	/// <param name="apiRoot">给调用方分配的服务接口基础路径，接口会基于此路径添加业务范围部分</param>
	public DictDocTmplContentAutoApi(string parentModule, string apiRoot) : base(parentModule, apiRoot){}

	/// <summary>
	/// 插入新记录
	/// </summary>
	/// <param name="data">词典模版数据</param>
	/// <returns></returns>
	public async Task Insert(DictDocTmplContent data){

		// Failures are not caught here; they reach the caller through the returned task.
		await ServiceRequestV2.Post(this.ApiRoot + V2ApiRequestedScope.DictDocTmplContentAllScope).Json().AddDataValues(data).RequestAsync();

	}

	/// <summary>
	/// 更新记录
	/// </summary>
	/// <param name="data">词典模版数据</param>
	/// <returns></returns>
	public async Task Update(DictDocTmplContent data){

		// Uses the collection scope like Insert, so the record to update is not named in the URL.
		await ServiceRequestV2.Put(this.ApiRoot + V2ApiRequestedScope.DictDocTmplContentAllScope).Json().AddDataValues(data).RequestAsync();

	}

/// <summary>
/// 删除记录
/// </summary>
/// <param name="id">词典模版 Id 值</param>
/// <returns></returns>
	public async Task Delete(object id){

		// The id is appended as raw text with no separator added here; a null id yields only the
		// scope path.
		await ServiceRequestV2.Delete(this.ApiRoot + V2ApiRequestedScope.DictDocTmplContentOneScope +id).RequestAsync();

	}

/// <summary>
/// 查询一条词典模版记录
/// </summary>
/// <param name="id">词典模版 Id 值</param>
/// <returns></returns>
	public async Task<DictDocTmplContent> Get(object id){

		var response = await ServiceRequestV2.Get(this.ApiRoot + V2ApiRequestedScope.DictDocTmplContentOneScope  + id).RequestAsync();

		return response.One<DictDocTmplContent>();

	}

}//Class_Define_End
}//Namespace_End
