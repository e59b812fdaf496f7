/*
 * Wraps remote service calls for CaseContent records. Insert and Update send the whole object as a
 * JSON body over POST and PUT. Delete and Get find a record by patient id and document id, passed
 * as request arguments. Each method builds a ServiceRequestV2 and awaits RequestAsync, and only
 * Get reads the reply. The class holds no state, so its calls need no particular order.
 */
#pragma warning disable 1591

namespace RenneZa.Api.V2.Emr.Api.Auto
{
	using System;
	using Newtonsoft.Json;
	using RenneZa.Emr.Models.Db;
	using Renneza.Service.Client;
	
	public class CaseContentAutoApi
	{
		public static async System.Threading.Tasks.Task Insert(CaseContent data)
		{
			var resData = await ServiceRequestV2.Post(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(62188)).Json().AddDataValues(data).RequestAsync();
		}
		
		public static async System.Threading.Tasks.Task Update(CaseContent data)
		{
			var resData = await ServiceRequestV2.Put(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(62188)).Json().AddDataValues(data).RequestAsync();
		}
		
		public static async System.Threading.Tasks.Task Delete(System.Int64 patientId,System.Int32 docId)
		{
			// This uses the same path key (62188) as Insert and Update, so only the HTTP verb
			// separates the three operations.
			var resData = await ServiceRequestV2.Delete(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(62188)).Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString()).Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4410), docId.ToString()).RequestAsync();
		}
		
		public static async System.Threading.Tasks.Task<CaseContent> Get(System.Int64 patientId,System.Int32 docId)
		{
			var resData = await ServiceRequestV2.Get(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(62240)).Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString()).Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4410), docId.ToString()).RequestAsync();
			// One pulls a single CaseContent out of the response, under the name looked up with
			// key 138.
			return resData.One<RenneZa.Emr.Models.Db.CaseContent>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(138));
		}
	}

	
}
