/*
 * Registration result; AnalysisData copies the AppId string out of the DATA object, or leaves it
 * null when the key is absent.
 */
namespace RenneZa.ThirdParty.Api.Busi.DIP.Response
{
    using Newtonsoft.Json.Linq;

	public class BelviVexDIPOrgRegistAddResponse : WdDIPResponse<JObject>
	{
		public string AppId { get; set; }


		public override void AnalysisData()
		{
			this.AppId = Data.GetValue("AppId")?.ToString();
		}
	}
}
