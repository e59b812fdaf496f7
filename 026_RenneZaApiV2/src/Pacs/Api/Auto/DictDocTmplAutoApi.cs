/*
 * Gives static async access to the web API's insert, update, delete and single-read endpoints for
 * DictDocTmpl records, following the same request pattern as DictDocHeaderFooterAutoApi. Each
 * method builds one ServiceRequestV2 call and awaits it. Writes carry the record as JSON, while
 * Delete and Get identify it by key alone.
 */
using RenneZa.Pacs.Models.Db;
using System.Threading.Tasks;
using System;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Transactions;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Pacs.Api.Auto 
{
	public class DictDocTmplAutoApi  
	{
		/// <summary>
		/// 请求WEBAPI服务器，插入数据
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static async System.Threading.Tasks.Task  Insert(RenneZa.Pacs.Models.Db.DictDocTmpl data  )
		{
			await ServiceRequestV2.Post("DictDocTmplCrud/DictDocTmplInsert")
				.Json()
				.AddDataValues(data).RequestAsync();
		}	
		
		/// <summary>
		/// 请求WEBAPI服务器，更新数据
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static async System.Threading.Tasks.Task Update(RenneZa.Pacs.Models.Db.DictDocTmpl data  )
		{
			// Update goes out as PUT to its own endpoint, distinct from the POST used by Insert.
			await ServiceRequestV2.Put("DictDocTmplCrud/DictDocTmplUpdate")
				.Json()
				.AddDataValues(data).RequestAsync();
		}		
	
		/// <summary>
		/// 请求WEBAPI服务器，删除数据
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>	
		public static async System.Threading.Tasks.Task Delete(object id )
		{
			await ServiceRequestV2.Delete("DictDocTmplCrud/DictDocTmplDelete?Id=" + id).RequestAsync();
		}	
		
		
		/// <summary>
		/// 请求WEBAPI服务器，取单条数据
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>	
		public static async System.Threading.Tasks.Task<RenneZa.Pacs.Models.Db.DictDocTmpl> Get(object id )
		{
			// Any object can serve as the key because only its string form is used, so an id of 7
			// becomes DictDocTmplGet?Id=7.
			var r = await ServiceRequestV2.Get("DictDocTmplCrud/DictDocTmplGet?Id=" + id).RequestAsync();
			
			 // The template is taken from the data field of the response.
			 return r.One<RenneZa.Pacs.Models.Db.DictDocTmpl>("data");
		}	
		
		

	}
}
