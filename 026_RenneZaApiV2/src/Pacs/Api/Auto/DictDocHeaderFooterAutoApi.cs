/*
 * Wraps the web API's insert, update, delete and single-read endpoints for DictDocHeaderFooter
 * records in static async calls. Each call builds one ServiceRequestV2 request and awaits it.
 * Insert and Update attach the record as a JSON body, while Delete and Get pass only the key in
 * the query string. The class holds no state, so the calls can be made in any order.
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
	public class DictDocHeaderFooterAutoApi  
	{
		/// <summary>
		/// 请求WEBAPI服务器，插入数据
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static async System.Threading.Tasks.Task  Insert(RenneZa.Pacs.Models.Db.DictDocHeaderFooter data  )
		{
			// Insert sends the record with POST, while Update below sends the same kind of body
			// with PUT to a separate endpoint.
			await ServiceRequestV2.Post("DictDocHeaderFooterCrud/DictDocHeaderFooterInsert")
				.Json()
				.AddDataValues(data).RequestAsync();
		}	
		
		/// <summary>
		/// 请求WEBAPI服务器，更新数据
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static async System.Threading.Tasks.Task Update(RenneZa.Pacs.Models.Db.DictDocHeaderFooter data  )
		{
			await ServiceRequestV2.Put("DictDocHeaderFooterCrud/DictDocHeaderFooterUpdate")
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
			// The key is appended in its string form, so an id of 42 targets
			// DictDocHeaderFooterDelete?Id=42.
			await ServiceRequestV2.Delete("DictDocHeaderFooterCrud/DictDocHeaderFooterDelete?Id=" + id).RequestAsync();
		}	
		
		
		/// <summary>
		/// 请求WEBAPI服务器，取单条数据
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>	
		public static async System.Threading.Tasks.Task<RenneZa.Pacs.Models.Db.DictDocHeaderFooter> Get(object id )
		{
			var r = await ServiceRequestV2.Get("DictDocHeaderFooterCrud/DictDocHeaderFooterGet?Id=" + id).RequestAsync();
			
			 // The record is read from the response's data field, not from the root of the body.
			 return r.One<RenneZa.Pacs.Models.Db.DictDocHeaderFooter>("data");
		}

	}
}
