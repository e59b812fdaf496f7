/*
 * Wraps the remote GyDictPharmacyInfoApi endpoints as static async calls. Insert and Update attach
 * the entity to the request, Delete and Get put the id in the query string, and Get converts the
 * reply into a GyDictPharmacyInfo. Every await uses ConfigureAwait(false), so continuations do not
 * resume on the caller's context.
 */
using Renneza.Service.Client;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;


namespace  RenneZa.Api.V2.His.Api.Auto
{
	public class GyDictPharmacyInfoAutoApi
	{ 
		///<summary>
		///添加
		///<para>添加指定的对象e</para>
		///</summary>
		public async static Task Insert(GyDictPharmacyInfo data)
        {
			await ServiceRequestV2.Post("/api/0/His/GyDictPharmacyInfoApi/Insert").Json().AddDataValues(data).RequestAsync().ConfigureAwait(false);
		}
		///<summary>
		///更新
		///<para>更新对象</para>
		///</summary>
		public async static Task Update(GyDictPharmacyInfo data)
        {
			await ServiceRequestV2.Put("/api/0/His/GyDictPharmacyInfoApi/Update").Json().AddDataValues(data).RequestAsync().ConfigureAwait(false);
		}
		///<summary>
		///删除
		///<para>删除指定的对象</para>
		///</summary>
		public async static Task Delete(object id)
        {
			// The id is joined by string concatenation, so its ToString text is sent; a null id
			// gives "?id=" with an empty value.
			await ServiceRequestV2.Delete("/api/0/His/GyDictPharmacyInfoApi/Delete?id=" + id).RequestAsync().ConfigureAwait(false);
		}
		///<summary>
		///查询
		///<para>查询指定参数的对象</para>
		///</summary>
		public async static Task<GyDictPharmacyInfo> Get(object id)
        {
			var _ret = await ServiceRequestV2.Get("/api/0/His/GyDictPharmacyInfoApi/Get?id=" + id).RequestAsync().ConfigureAwait(false);
			// The entity is read from the "data" member of the response.
			return _ret.One<GyDictPharmacyInfo>("data", true);
		}
	}
}
