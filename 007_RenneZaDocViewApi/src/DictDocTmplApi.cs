#region using

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Api.Auto;
using RenneZa.DocView.Api.Cache;
using RenneZa.DocView.Api.Enumeration;
using RenneZa.DocView.Models;
using Renneza.Service.Client;

#endregion

namespace RenneZa.DocView.Api
{
	/// <summary>
	/// 病历文书模板.
	/// </summary>
	/// <seealso cref="RenneZa.DocView.Api.Auto.DictDocTmplAutoApi"/>
	/// <seealso cref="IDictDocTmplApi"/>
	public class DictDocTmplApi : DictDocTmplAutoApi, IDictDocTmplApi
	{
		#region public method

		/// <summary>
		/// Initializes a new instance of the <see cref="DictDocTmplApi"/> class.
		/// </summary>
		/// <param name="parentModule"><inheritdoc></param>
		/// <param name="apiRoot"><inheritdoc></param>
		public DictDocTmplApi( string parentModule, string apiRoot ) : base( parentModule, apiRoot )
		{ }

		/// <summary>
		/// 获取 模板列表.
		/// </summary>
		/// <param name="dataType">数据类型值列表.列表用@分割， 类型如下：<see cref="DocModelType"/></param>
		/// <param name="hospCode">医院code.</param>
		/// <param name="deptId">科室id.</param>
		/// <param name="userId">用户id.</param>
		/// <param name="type">类型:0 个人自定义;1 科室公共库;2 医院公共库;3 标准库.</param>
		/// <param name="pid">父模板ID.</param>
		/// <param name="key">搜索词.</param>
		/// <param name="creatorType1">类型1：0 个人;1 科室;2 医院(非子模板不返回科室/医院; 子模板：个人库只返回个人创建子模板; 科室库只返回科室创建子模板; 医院库如果科室创建则双科室返回).</param>
		/// <param name="creatorType2">类型2：专科/特诊(子模板：个人库只返回个人创建子模板; 科室库只返回正确科室创建子模板; 医院库只返回正确科室创建子模板).</param>
		/// <param name="sex1">性别1：0 未填写;1 男;2 女.</param>
		/// <param name="sex2">性别2：0 都不区分;1 男;2 女.</param>
		/// <param name="standardId">标准库来源id.</param>
		public async Task<List<DictDocTmpl>> List( string dataType, string hospCode, long? deptId = null, long? userId = null,string type=null, long? pid = null, string key = null, int? creatorType1 = null, int? creatorType2 = null, int? sex1 = null, int? sex2 = null, string standardId = null )
		{
			var response = await ServiceRequestV2.Get( this.ApiRoot + "/List" ).Arg( "dataType", dataType ).Arg( "hospCode", hospCode ).Arg( "deptId", deptId?.ToString() ).Arg("userId",userId?.ToString()).Arg("pid",pid?.ToString()).Arg("type",type).Arg("key",key).Arg("creatorType1",creatorType1?.ToString()).Arg("creatorType2",creatorType2.ToString()).Arg("sex1",sex1?.ToString()).Arg("sex2",sex2?.ToString()).Arg("standardId",standardId).RequestAsync();

			// Every fetched list is written to the shared cache before it is returned.
			var list = response.List<DictDocTmpl>();

			//加入缓存
			WdCachedDocViewApiFactory.Instance.CachedDictDocTmplApi.SaveList( list );

			return list;
		}

		/// <summary>
		/// 获取某一个模板的详细信息（前端修改时使用）.
		/// </summary>
		/// <param name="id">The identifier.</param>
		public async Task<object> GetDetail( long id )
		{
			// The raw response is returned untyped and is not cached, unlike List and Get.
			var response = await ServiceRequestV2.Get( this.ApiRoot + "/DetailSet/" + id.ToString() ).RequestOne();

            return response;
        }

		/// <summary>
		/// 编辑.
		/// </summary>
		/// <param name="postData"></param>
		public async Task Edit( Dictionary<string, object> postData )
		{
			await ServiceRequestV2.Put( this.ApiRoot + "/Tmpl" ).Json().AddDataValues( postData, false, true ).RequestAsync();
		}

		/// <summary>
		/// 添加.
		/// </summary>
		/// <param name="postData"></param>
		public async Task Add( Dictionary<string, object> postData )
		{
			// postData must hold the template body under "Body" as a string. A missing key or
			// another type throws here, before anything is uploaded.
			string body = (string)postData[ "Body" ];

			//CURD请求含有base64编辑图片时，先上传图片
			string filePath = await DocApiCommon.FileApi( ParentModule ).UploadDocFile( body, DocFileType.Doc_Template, "" );
			//清空doc编辑器保存文件项目
			postData[ "Body" ] = DocFileApi.EmptyBase64String;
			//设置doc内容修改为图片链接
			postData[ "IsFileInstead" ] = 1;
			// postData is rewritten only after the upload returns, so a failed upload leaves it
			// untouched. After a successful one, postData no longer holds the original body.
			postData[ "FilePath" ] = filePath;
			// If this POST fails, the body has already been stored as a file, and nothing here
			// removes it.
			await ServiceRequestV2.Post( this.ApiRoot + "/TmplSet" ).Json().AddDataValues( postData, false, true ).RequestAsync();
		}

		/// <summary>
		/// 获取.
		/// </summary>
		/// <param name="id">The identifier.</param>
		public async new Task<DictDocTmpl> Get( object id )
		{
			// The new keyword hides the base Get rather than overriding it, so calls through a
			// DictDocTmplAutoApi reference skip this caching.
			var response = await base.Get( id );

			//加入缓存
			WdCachedDocViewApiFactory.Instance.CachedDictDocTmplApi.SaveModel( response );

			return response;
		}

		#endregion
	}
}
