#pragma warning disable

using RenneZa.Common;
using System;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;
namespace RenneZa.Api.V2.Emr.Api.Auto 
{
	/// <summary>
	/// CaseInfoAutoApi
	/// </summary>
	public class CaseInfoAutoApi 
	{
		/// <summary>
		/// 新增
		/// </summary>
		/// <param name="data"></param>
		public async static Task Insert(CaseInfo data)
		{
			await ServiceRequestV2.Post("case-infos")
				.Json().AddDataValues(data)
				.RequestAsync();
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="data"></param>
		public async static Task Update(CaseInfo data)
		{
			// Same body as Insert. Only the HTTP method differs.
			await ServiceRequestV2.Put("case-infos")
				.Json().AddDataValues(data)
				.RequestAsync();
		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="patientId"></param>
		/// <param name="docId"></param>
		public async static Task Delete(Int64 patientId, Int32 docId)
		{
			// A case record is keyed by the patient and document number pair. Both are sent as
			// named arguments rather than in the path.
			await ServiceRequestV2.Delete("case-infos")
							  .Arg("patient_id", patientId.ToString())
							  .Arg("doc_id", docId.ToString())
				.RequestAsync();
		}

		/// <summary>
		/// Get
		/// </summary>
		/// <param name="patientId"></param>
		/// <param name="docId"></param>
		public async static Task<CaseInfo> Get(Int64 patientId, Int32 docId)
		{
			// Reads go to the by-ids sub-path, while Delete sends the same two arguments to the
			// bare collection path.
			var result = await ServiceRequestV2.Get("case-infos/by-ids")
							   .Arg("patient_id", patientId.ToString())
							  .Arg("doc_id", docId.ToString()).RequestAsync();
			return result.One<CaseInfo>();
		}
	}
}
