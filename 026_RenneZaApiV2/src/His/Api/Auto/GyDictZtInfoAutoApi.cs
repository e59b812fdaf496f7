/*
 * Mirrors the pharmacy client for GyDictZtInfo records through the GyDictZtInfoApi routes. Insert
 * uses POST and Update uses PUT, each attaching the entity. Delete and Get send only the id in the
 * query string.
 */
using Renneza.Service.Client;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;


namespace  RenneZa.Api.V2.His.Api.Auto
{
	public class GyDictZtInfoAutoApi
	{ 
		///<summary>
		///添加
		///<para>添加指定的对象e</para>
		///</summary>
		public async static Task Insert(GyDictZtInfo data)
        {
			await ServiceRequestV2.Post("/api/0/His/GyDictZtInfoApi/Insert").Json().AddDataValues(data).RequestAsync().ConfigureAwait(false);
		}
		///<summary>
		///更新
		///<para>更新对象</para>
		///</summary>
		public async static Task Update(GyDictZtInfo data)
        {
			await ServiceRequestV2.Put("/api/0/His/GyDictZtInfoApi/Update").Json().AddDataValues(data).RequestAsync().ConfigureAwait(false);
		}
		///<summary>
		///删除
		///<para>删除指定的对象</para>
		///</summary>
		public async static Task Delete(object id)
        {
			// Concatenating the id sends its ToString text; for example, an id of 7 requests
			// "Delete?id=7".
			await ServiceRequestV2.Delete("/api/0/His/GyDictZtInfoApi/Delete?id=" + id).RequestAsync().ConfigureAwait(false);
		}
		///<summary>
		///查询
		///<para>查询指定参数的对象</para>
		///</summary>
		public async static Task<GyDictZtInfo> Get(object id)
        {
			var _ret = await ServiceRequestV2.Get("/api/0/His/GyDictZtInfoApi/Get?id=" + id).RequestAsync().ConfigureAwait(false);
			// Get returns whatever One builds from the reply's "data" member.
			return _ret.One<GyDictZtInfo>("data", true);
		}
	}
}
