/*
 * Gives DictDeList records the same create, update, delete and fetch calls over ServiceRequestV2
 * as the other generated API. Insert and Update send the record as JSON to one path under ApiRoot,
 * while Delete and Get add the id to a different path.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using RenneZa.DocView.Models;
using RenneZa.DocView.Api.Protection;

#pragma warning disable CS1591
namespace RenneZa.DocView.Api.Auto
{
	/// <summary>
	/// 自动生成的API
	/// </summary>
	public class DictDeListAutoApi:DocViewApiBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)] // 禁止内联
		public DictDeListAutoApi(string parentModule,string apiRoot) : base(parentModule,apiRoot)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)] // 禁止内联
		public async Task Insert(DictDeList data)
		=> await Renneza.Service.Client.ServiceRequestV2.Post(ApiRoot + 736)
				.Json()
				.AddDataValues(data, true, false)
				.RequestAsync("", true, 1);

	[MethodImpl(MethodImplOptions.NoInlining)] // 禁止内联
		public async Task Update(DictDeList data)
		=> await Renneza.Service.Client.ServiceRequestV2.Put(ApiRoot + 736)
				.Json()
				.AddDataValues(data, true, false)
				.RequestAsync("", true, 1);

	/// <summary>
	/// Any id type works because it goes through ToString, and a null id adds nothing to the path.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)] // 禁止内联
		public async Task Delete(object id)
		=> await Renneza.Service.Client.ServiceRequestV2.Delete(ApiRoot + 0+id?.ToString())
				.RequestAsync("", true, 1);

	[MethodImpl(MethodImplOptions.NoInlining)] // 禁止内联
		public async Task<DictDeList> Get(object id)
		{
			var _result= await Renneza.Service.Client.ServiceRequestV2.Get(ApiRoot + 0+id?.ToString())
				.RequestAsync("", true, 1);
			// The reply becomes a single DictDeList, using the same ProtectedStrings entry as
			// DictDeDocTmplAutoApi.Get.
			return _result.One<DictDeList>(ProtectedStrings.Get(32),true);
		}
	}
}
