/*
 * Wraps the ThirdMzPreaudit basedata HTTP endpoint in static async calls. Insert posts the record
 * and Update puts it as a JSON body, while Delete and Get address it by id.
 */
using Renneza.Service.Client;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;

namespace  RenneZa.Api.V2.His.Api.Auto
{
     
	public class ThirdMzPreauditAutoApi
	{
			public static async Task Insert(ThirdMzPreaudit data)
			{
				await ServiceRequestV2.Post("【url_his】/basedata/ThirdMzPreaudit/").Json().AddDataValues(data,true).RequestAsync();
			}

			public static async Task Update(ThirdMzPreaudit data)
			{
				await ServiceRequestV2.Put("【url_his】/basedata/ThirdMzPreaudit/").Json().AddDataValues(data,true).RequestAsync();
			}

			public static async Task Delete(object id)
			{
				// The id is joined as text, so its ToString form becomes the last path segment; a
				// null id leaves just the collection path.
				await ServiceRequestV2.Delete("【url_his】/basedata/ThirdMzPreaudit/" + id).RequestAsync();
			}

			public static async Task<ThirdMzPreaudit> Get(object id)
			{
				var respResult = await ServiceRequestV2.Get("【url_his】/basedata/ThirdMzPreaudit/" + id).RequestAsync();
				return respResult.One<ThirdMzPreaudit>("error.dataNotExist", true);
			}

	}
}
