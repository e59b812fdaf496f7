/*
 * Wraps the service's BaseModuleParams endpoint in static async calls. Insert posts the record as
 * JSON data values and Update sends it with PUT. Delete and Get add the id to the endpoint path,
 * and only Get reads a record back from the response.
 */
using System.Threading.Tasks;

using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.His.Common;

namespace RenneZa.His.Common.Api.Auto
{
	public class BaseModuleParamsAutoApi
	{
		public static async Task Insert(BaseModuleParams data)
		{
			await ServiceRequestV2.Post(ApiDefine.BaseModuleParams).Json().AddDataValues(data).RequestAsync();
		}
		public static async Task Update(BaseModuleParams data)
		{
			await ServiceRequestV2.Put(ApiDefine.BaseModuleParams).Json().AddDataValues(data).RequestAsync();
		}
		public static async Task Delete(object id)
		{
			// The id becomes text through string concatenation, so a null id leaves the path
			// ending in a bare slash.
			await ServiceRequestV2.Delete(ApiDefine.BaseModuleParams + "/" + id).RequestAsync();
		}

		public static async Task<BaseModuleParams> Get(object id)
		{
			var r = await ServiceRequestV2.Get(ApiDefine.BaseModuleParams + "/" + id).RequestAsync();
			return r.One<BaseModuleParams>("sysid", true);
		}
	}
}
