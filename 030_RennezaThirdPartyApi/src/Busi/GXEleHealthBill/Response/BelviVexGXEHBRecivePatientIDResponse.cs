/*
 * Adds no fields; callers rely only on the inherited result code and IsError.
 */
namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response
{
	/// <summary>
	///电子健康卡 领取诊疗卡响应
	/// </summary>
	public class BelviVexGXEHBRecivePatientIDResponse : WdGXEHBResponse
	{
		public BelviVexGXEHBRecivePatientIDResponse()
		{
		}
	}
}
