/*
 * QC query result: DATA is deserialized into a list of SettleQCResp, and AnalysisData adds nothing
 * to it.
 */
namespace RenneZa.ThirdParty.Api.Busi.DIP.Response
{
    using System.Collections.Generic;
    using RenneZa.ThirdParty.Api.Busi.DIP.Domain.Resp;

	public class BelviVexDIPSettleQCQueryResponse : WdDIPResponse<List<SettleQCResp>>
	{
		public override void AnalysisData()
		{
		}
	}
}
