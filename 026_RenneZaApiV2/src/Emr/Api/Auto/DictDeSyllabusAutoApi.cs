/*
 * Sends create, update, delete and fetch calls for DictDeSyllabus records to one base URL via
 * ServiceRequestV2, encoding entities as JSON and appending the id for single-record calls.
 */
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;


namespace RenneZa.Api.V2.Emr.Api.Auto
{
	/// <summary>
	/// 字典病程模板 VueAPI接口
	/// </summary>
	public class DictDeSyllabusAutoApi
	{
		public static async Task Insert(DictDeSyllabus data)
		{
			await Renneza.Service.Client.ServiceRequestV2.Post(Contants.RequestUrl.DictDeSyllabusAutoUrl)
			.Json()
			.AddDataValues(data)
			.RequestAsync();
		}

		/// <summary>
		/// Uses the same base URL as Insert with no id in the path, so only the PUT verb differs.
		/// </summary>
		public static async Task Update(DictDeSyllabus data)
		{
			await Renneza.Service.Client.ServiceRequestV2.Put(Contants.RequestUrl.DictDeSyllabusAutoUrl)
			.Json()
			.AddDataValues(data)
			.RequestAsync();
		}

		public static async Task Delete(object id)
		{
			// String concatenation turns a null id into an empty segment, which leaves a trailing
			// slash on the URL.
			await Renneza.Service.Client.ServiceRequestV2.Delete(Contants.RequestUrl.DictDeSyllabusAutoUrl + "/" + id)			
			.RequestAsync();
		}

		public static async Task<DictDeSyllabus> Get(object id)
		{
			var resp = await Renneza.Service.Client.ServiceRequestV2.Get(Contants.RequestUrl.DictDeSyllabusAutoUrl + "/" + id)			
			.RequestAsync();
			var ret = resp.One<DictDeSyllabus>();
			return ret;
		}

	}
}
