/*
 * Wraps the remote calls for DictDeDocTmpl records. Each method builds a request with
 * ServiceRequestV2 against a path based on the inherited ApiRoot, then awaits RequestAsync with
 * the same arguments each time. Get is the only method that reads the reply, and it turns that
 * reply into a record. Insert and Update send the record's values as JSON to the same path and
 * differ only in using POST or PUT.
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
	public class DictDeDocTmplAutoApi:DocViewApiBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)] // 禁止内联
		public DictDeDocTmplAutoApi(string parentModule,string apiRoot) : base(parentModule,apiRoot)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)] // 禁止内联
		public async Task Insert(DictDeDocTmpl data)
		=> await Renneza.Service.Client.ServiceRequestV2.Post(ApiRoot + 1768)
				.Json()
				.AddDataValues(data, true, false)
				.RequestAsync("", true, 1);

	[MethodImpl(MethodImplOptions.NoInlining)] // 禁止内联
		public async Task Update(DictDeDocTmpl data)
		=> await Renneza.Service.Client.ServiceRequestV2.Put(ApiRoot + 1768)
				.Json()
				.AddDataValues(data, true, false)
				.RequestAsync("", true, 1);

	/// <summary>
	/// A null id adds nothing to the path, because id?.ToString() yields null and string
	/// concatenation treats null as empty.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)] // 禁止内联
		public async Task Delete(object id)
		=> await Renneza.Service.Client.ServiceRequestV2.Delete(ApiRoot + 3768+id?.ToString())
				.RequestAsync("", true, 1);

	[MethodImpl(MethodImplOptions.NoInlining)] // 禁止内联
		public async Task<DictDeDocTmpl> Get(object id)
		{
			var _result= await Renneza.Service.Client.ServiceRequestV2.Get(ApiRoot + 3768+id?.ToString())
				.RequestAsync("", true, 1);
			// The reply becomes a single DictDeDocTmpl, using ProtectedStrings entry 32.
			return _result.One<DictDeDocTmpl>(ProtectedStrings.Get(32),true);
		}
	}
}
