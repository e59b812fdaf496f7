/*
 * Mirrors CaseContentAutoApi for CaseHistory records, but a history entry is found by patient id,
 * document id and history id. Insert, Update and Delete share one path key (62302), and the verb
 * chooses the operation. Get uses its own path key and turns the reply into a CaseHistory. The
 * argument-name keys 834 and 4410 match those used in CaseContentAutoApi.
 */
#pragma warning disable 1591

namespace RenneZa.Api.V2.Emr.Api.Auto
{
	using System;
	using Newtonsoft.Json;
	using RenneZa.Emr.Models.Db;
	using Renneza.Service.Client;
	
	public class CaseHistoryAutoApi
	{
		public static async System.Threading.Tasks.Task Insert(CaseHistory data)
		{
			var resData = await ServiceRequestV2.Post(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(62302)).Json().AddDataValues(data).RequestAsync();
		}
		
		public static async System.Threading.Tasks.Task Update(CaseHistory data)
		{
			var resData = await ServiceRequestV2.Put(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(62302)).Json().AddDataValues(data).RequestAsync();
		}
		
		public static async System.Threading.Tasks.Task Delete(System.Int64 patientId,System.Int32 docId,System.Int64 historyId)
		{
			// The third argument, named by key 4538, carries the history id. All three ids are
			// required parameters, so a single history entry is always addressed.
			var resData = await ServiceRequestV2.Delete(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(62302)).Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString()).Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4410), docId.ToString()).Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4538), historyId.ToString()).RequestAsync();
		}
		
		public static async System.Threading.Tasks.Task<CaseHistory> Get(System.Int64 patientId,System.Int32 docId,System.Int64 historyId)
		{
			var resData = await ServiceRequestV2.Get(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(62354)).Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(834), patientId.ToString()).Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4410), docId.ToString()).Arg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(4538), historyId.ToString()).RequestAsync();
			// This reads the reply the same way CaseContentAutoApi.Get does, using the same key
			// 138 for the result name.
			return resData.One<RenneZa.Emr.Models.Db.CaseHistory>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(138));
		}
	}

	
}
