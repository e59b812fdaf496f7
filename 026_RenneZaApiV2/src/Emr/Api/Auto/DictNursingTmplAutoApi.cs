/*
 * Follows the same four-call pattern for DictNursingTmpl records: POST and PUT send the entity as
 * JSON to DictNursingTmplAutoUrl, while DELETE and GET address one record by appending "/" and the
 * id.
 */
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;


namespace RenneZa.Api.V2.Emr.Api.Auto
{
	/// <summary>
	/// 护理病程模板API
	/// </summary>
	public class DictNursingTmplAutoApi
	{
		public static async Task Insert(DictNursingTmpl data)
		{
			await Renneza.Service.Client.ServiceRequestV2.Post(Contants.RequestUrl.DictNursingTmplAutoUrl)
			.Json()
			.AddDataValues(data)
			.RequestAsync();
		}

		/// <summary>
		/// Unlike Delete and Get, no id goes into the URL here.
		/// </summary>
		public static async Task Update(DictNursingTmpl data)
		{
			await Renneza.Service.Client.ServiceRequestV2.Put(Contants.RequestUrl.DictNursingTmplAutoUrl)
			.Json()
			.AddDataValues(data)
			.RequestAsync();
		}

		public static async Task Delete(object id)
		{
			await Renneza.Service.Client.ServiceRequestV2.Delete(Contants.RequestUrl.DictNursingTmplAutoUrl + "/" + id)			
			.RequestAsync();
		}

		public static async Task<DictNursingTmpl> Get(object id)
		{
			var resp = await Renneza.Service.Client.ServiceRequestV2.Get(Contants.RequestUrl.DictNursingTmplAutoUrl + "/" + id)			
			.RequestAsync();
			// One<T> maps the response to a single DictNursingTmpl, which is returned unchanged.
			var ret = resp.One<DictNursingTmpl>();
			return ret;
		}

	}
}
