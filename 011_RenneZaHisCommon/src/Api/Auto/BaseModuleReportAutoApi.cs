/*
 * Wraps the BaseModuleReport endpoint in the same four static calls. Insert uses POST and Update
 * uses PUT, each sending the record as JSON data values. Delete and Get target the endpoint path
 * plus "/" and the id, and only Get turns the reply into a record.
 */
using System.Threading.Tasks;

using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.His.Common;

namespace RenneZa.His.Common.Api.Auto
{
	public class BaseModuleReportAutoApi
	{
		public static async Task Insert(BaseModuleReport data)
		{
			await ServiceRequestV2.Post(ApiDefine.BaseModuleReport).Json().AddDataValues(data).RequestAsync();
		}
		public static async Task Update(BaseModuleReport data)
		{
			await ServiceRequestV2.Put(ApiDefine.BaseModuleReport).Json().AddDataValues(data).RequestAsync();
		}
		public static async Task Delete(object id)
		{
			await ServiceRequestV2.Delete(ApiDefine.BaseModuleReport + "/" + id).RequestAsync();
		}

		public static async Task<BaseModuleReport> Get(object id)
		{
			// The path ends with the id's ToString text, so an id of 5 produces the endpoint path
			// followed by "/5".
			var r = await ServiceRequestV2.Get(ApiDefine.BaseModuleReport + "/" + id).RequestAsync();
			return r.One<BaseModuleReport>("sysid", true);
		}
	}
}
