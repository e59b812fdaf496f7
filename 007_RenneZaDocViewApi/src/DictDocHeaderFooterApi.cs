#region using

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Api.Auto;
using RenneZa.DocView.Models;
using Renneza.Service.Client;

#endregion

namespace RenneZa.DocView.Api
{
	/// <summary>
	/// 字典-病历页眉页脚.
	/// </summary>
	/// <seealso cref="RenneZa.DocView.Api.Auto.DictDocHeaderFooterAutoApi"/>
	/// <seealso cref="IDictDocHeaderFooterApi"/>
	public class DictDocHeaderFooterApi : DictDocHeaderFooterAutoApi, IDictDocHeaderFooterApi
	{
		#region public method

		/// <summary>
		/// Initializes a new instance of the <see cref="DictDocHeaderFooterApi"/> class.
		/// </summary>
		/// <param name="parentModule"><inheritdoc></param>
		/// <param name="apiRoot"><inheritdoc></param>
		public DictDocHeaderFooterApi( string parentModule, string apiRoot ) : base( parentModule, apiRoot)
		{ }

		/// <summary>
		/// 列表.
		/// </summary>
		/// <param name="hospCode">医院代码.</param>
		/// <param name="type">类型:0 个人自定义;1 科室公共库;2 医院公共库;3 标准库.</param>
		/// <returns>列表.</returns>
		public async Task<List<DictDocHeaderFooter>> List(string hospCode,string type=null)
		{
			// The type filter is optional and is sent as text; the library codes 0 to 3 are not
			// checked here.
			var response = await ServiceRequestV2.Get(this.ApiRoot+ "/HeaderFooter").Arg("hospCode",hospCode).Arg("type",type).RequestAsync();

			return response.List<DictDocHeaderFooter>();
		}

		/// <summary>
		/// 编辑修改.
		/// </summary>
		/// <param name="data">表单数据.</param>
		/// <returns>修改任务.</returns>
		public async Task Edit( Dictionary<string, object> data )
		{
			// This PUT uses different AddDataValues flags from the template Edit, so the two calls
			// should not be unified without checking both.
			await ServiceRequestV2.Put( this.ApiRoot + "/HeaderFooter" ).Json().AddDataValues( data, true, false ).RequestAsync();
		}

		#endregion
	}
}
