/*
 * Upload result whose DATA object yields the QDLSH string stored by AnalysisData.
 */
namespace RenneZa.ThirdParty.Api.Busi.DIP.Response
{
    using Newtonsoft.Json.Linq;

	public class BelviVexDIPMedicalSettleInfoUploadResponse : WdDIPResponse<JObject>
	{
        public string QDLSH { get; set; }


        public override void AnalysisData()
		{
			// A missing key leaves QDLSH null.
			this.QDLSH = Data.GetValue("QDLSH")?.ToString();
		}
	}
}
