/*
 * Modify-registration result with untyped DATA and nothing extracted by AnalysisData.
 */
namespace RenneZa.ThirdParty.Api.Busi.DIP.Response
{
    using Newtonsoft.Json.Linq;

	public class BelviVexDIPOrgRegistModifyResponse : WdDIPResponse<object>
	{
		public override void AnalysisData()
		{
		}
	}
}
