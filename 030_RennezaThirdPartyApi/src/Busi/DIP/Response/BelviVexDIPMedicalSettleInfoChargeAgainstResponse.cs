/*
 * Charge-against result whose DATA is untyped; AnalysisData reads nothing from it.
 */
namespace RenneZa.ThirdParty.Api.Busi.DIP.Response
{
    using Newtonsoft.Json.Linq;

	public class BelviVexDIPMedicalSettleInfoChargeAgainstResponse : WdDIPResponse<object>
	{
		public override void AnalysisData()
		{
		}
	}
}
